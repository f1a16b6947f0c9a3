/*
 * Backs the trial view. A static instance holds the selected application and derives Status and
 * the formatted messages from it and from UserStatus. StartTrialCommand requests a trial,
 * refreshes UserStatus and reloads the application.
 */
using System;

namespace Brimeto.AuthAPI.View
{
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
    using PropertyChanged;

	/// <summary>
	/// Trial process model.
	/// If data binding ruins your code completely, you can use PropertyChanged.Fody 4.*
	/// </summary>
	public class TrialFlowModel : INotifyPropertyChanged
	{
		public static TrialFlowModel Model { get; private set; } = new TrialFlowModel();

		public TrialFlowModel()
		{
			StartTrialCommand = new SimpleRelayCommand(async o =>
			{
				await UserStatus.Status.UseTrialForApp(Application);
				await UserStatus.Status.Update();
				// Reloads the application by Uuid so the trial flags come from the refreshed
				// status.
				Application = UserStatus.Status.AppFromUUID(Application.Uuid, false);
				// Raised explicitly because the setter returns early when the reloaded object
				// Equals the old one.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Application)));
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
			});
		}

		public TrialFlowState Status
		{
			get
			{
				// Busy is checked first, so Processing takes precedence over the application's own
				// trial flags.
				if (UserStatus.Status.IsBusy) return TrialFlowState.Processing;
				else if (Application.IsTrial) return TrialFlowState.Active;
				else if (Application.IsTrialAvailable) return TrialFlowState.Available;
				else return TrialFlowState.NotAvailable;
			}
		}

		private NORRALINApplication application;

		public NORRALINApplication Application
		{
			get => application;
			set
			{
				if (Equals(application, value)) return;
				application = value;

				// Status and the message texts are computed from Application, so each change is
				// announced here.
				this.OnPropertyChanged(nameof(Status));
				this.OnPropertyChanged(nameof(TrialActive));
				this.OnPropertyChanged(nameof(TrialAvailable));
				this.OnPropertyChanged(nameof(TrialNotAvailable));
				this.OnPropertyChanged(nameof(StartAppTest));
				this.OnPropertyChanged(nameof(Application));
			}
		}

		/// <summary>
		/// Each text inserts Application.Name into a format string from Texts.
		/// </summary>
		public string TrialActive => string.Format(Texts.TrialActiveForApp, Application.Name);
		public string TrialAvailable => string.Format(Texts.TrialAvailableForApp, Application.Name);
		public string TrialNotAvailable => string.Format(Texts.TrialNotAvailableForApp, Application.Name);
		public string StartAppTest => string.Format(Texts.StartTrialForApp, Application.Name);

		public SimpleRelayCommand StartTrialCommand { get; private set; }

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
