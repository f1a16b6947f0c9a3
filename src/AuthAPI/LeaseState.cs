/*
 * A fixed set of lease states, each with a number and a name. The private constructor means only
 * the four static instances exist, so states compare by reference. MayUse is true only for Trial
 * and Licensed.
 */
using System;
using System.Linq;

namespace Brimeto.AuthAPI
{
	public sealed class LeaseState
	{
		public static readonly LeaseState NoAuth = new LeaseState(-1, "NoAuth");
		public static readonly LeaseState Trial = new LeaseState(1, "Trial");
		public static readonly LeaseState Licensed = new LeaseState(2, "Licensed");
		public static readonly LeaseState Outdated = new LeaseState(3, "Outdated");
		static readonly LeaseState[] AllowedStates = new LeaseState[] { Trial, Licensed };

		public int State
		{
			get; private set;
		}

		string Representation { get; set; }

		private LeaseState(int state, String representation)
		{
			State = state;
			Representation = representation;
		}

		public bool MayUse => AllowedStates.Contains(this);

		public override string ToString()
		{
			return Representation;
		}
	}
}
