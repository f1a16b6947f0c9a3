/*
 * Holds a person's and a company's details. Lower-case settable properties carry the values, and
 * PascalCase read-only properties mirror them. ToString and ToolTip build display text that falls
 * back to another field when one is blank.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimeto.AuthAPI
{
	public class Person
	{
		public string Name => name;
		public string Email => email;
		public string name
		{
			get;set;
		}
		public string email
		{
			get;set;
		}

		public override string ToString()
		{
			if (string.IsNullOrWhiteSpace(name)) return email;
			return name;
		}

		/// <summary>
		/// With a name, the tooltip shows the name and the email on two lines; without one, it
		/// shows only the email.
		/// </summary>
		public string ToolTip => string.IsNullOrWhiteSpace(name) ? email : name + "\n" + email;
	}

	public class Company
	{
		public string Address => address;
		public string Name => name;
		public string FullName => full_name;
		public string Uuid => uuid;
		public string Web => web;
		public string Logo => logo;

		public string address
		{
			get; set;
		}
		public string name
		{
			get; set;
		}
		public string full_name
		{
			get; set;
		}
		public string uuid
		{
			get; set;
		}
		public string web
		{
			get; set;
		}
		public string logo
		{
			get; set;
		}

		public override string ToString()
		{
			return name;
		}

		public string ToolTip {
			get
			{
				var label = string.IsNullOrWhiteSpace(full_name) ? name : full_name;
				// Prefers full_name over name. A non-blank address follows after an empty line,
				// and Trim removes the leading line breaks left when the label is empty.
				if (!string.IsNullOrWhiteSpace(address)) return (label + "\n\n" + address).Trim();
				return label;
			}
		}
	}
}
