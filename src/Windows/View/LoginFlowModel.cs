/*
 * Holds the state of the email-then-token login flow and runs its steps through commands bound
 * from the view. DoGetToken checks consent and the email address, asks UserStatus for a token, and
 * moves Status to Token or back to Email. DoVerifyToken attempts login and, on success, sets
 * Finished and closes the dialog host. Both clear IsEnabled while running, and the view follows
 * Status to pick the visible step.
 */
using System;

namespace Brimeto.AuthAPI.View
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using PropertyChanged;
    using Newtonsoft.Json.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Authentication process model.
    /// If data binding ruins your code completely, you can use PropertyChanged.Fody 4.*
    /// </summary>
    public class LoginFlowModel : INotifyPropertyChanged
    {
 
		/// <summary>
		/// Stays true until the first send attempt, so AllowSending lets that first click through
		/// before the consent boxes are answered.
		/// </summary>
		private bool firstClick = true;
		public SimpleRelayCommand GoBackCommand { get; private set; }
		public SimpleRelayCommand GetTokenCommand { get; private set; }
		public SimpleRelayCommand VerifyTokenCommand { get; private set; }
		public string Email { get; set; }
		public string Token { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		public bool FirstClick
		{
			get => firstClick;
			set
			{
                if (firstClick == value) return;
				firstClick = value;

				// AllowSending is computed from FirstClick, so its change is announced here as
				// well.
				this.OnPropertyChanged(nameof(AllowSending));
				this.OnPropertyChanged(nameof(FirstClick));
			}
		}

		public bool? ConsentSendData { get; set; }
		public bool? AcceptPrivacyPolicy { get; set; }
		/// <summary>
		/// For example, FirstClick false with ConsentSendData true and AcceptPrivacyPolicy null
		/// gives false, because both consents must be exactly true.
		/// </summary>
		public bool AllowSending => FirstClick || (ConsentSendData == true && AcceptPrivacyPolicy == true);
		public string CompanyLogoUrl { get; set; }

		private LoginFlowState status = LoginFlowState.Processing;

		public LoginFlowState Status
		{
			get => status;
			set
			{
				if (status == value) return;
				status = value;

				this.OnPropertyChanged(nameof(Status));
			}
		}

		private bool isEnabled = true;

		public bool IsEnabled
		{
			get => isEnabled;
			private set
			{
				if (isEnabled == value) return;
				isEnabled = value;

				this.OnPropertyChanged(nameof(IsEnabled));
			}
		}

		public LoginFlowModel()
		{
			GetTokenCommand = new SimpleRelayCommand(o => DoGetToken());
			VerifyTokenCommand = new SimpleRelayCommand(o => DoVerifyToken(o));
			GoBackCommand = new SimpleRelayCommand(o => Status = LoginFlowState.Email);
		}

		private async void DoGetToken()
		{
			IsEnabled = false;

			var email_validator = new LoginEmailAddressValidationRule();
			var valid_email = !string.IsNullOrWhiteSpace(Email) && email_validator.Validate(Email, Texts.Culture).IsValid;
			
			FirstClick = false;

			// Unanswered consents (null) become false, and the attempt stops with the form
			// re-enabled and Status unchanged.
			if (ConsentSendData != true || AcceptPrivacyPolicy != true)
			{
				if (ConsentSendData != true) ConsentSendData = false;
				if (AcceptPrivacyPolicy != true) AcceptPrivacyPolicy = false;
				IsEnabled = true;
				return;
			}

			if (valid_email)
			{
				try
				{
					// The domain is the text after the first '@'. Any exception from splitting or
					// from CheckMX is swallowed and leaves valid_email at its earlier value. A
					// completed lookup is cached per domain.
					string domain = Email.Split('@')[1].Trim();
					valid_email = await GenericEmailAddressValidationRule.CheckMX(domain);
					GenericEmailAddressValidationRule.DomainCache[domain] = valid_email;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Email)));
				}
				catch { }
			}

			if (valid_email)
			{
				Status = LoginFlowState.Processing;

				var res = await UserStatus.Status.RequestToken(Email);

				// After the request returns, the step change waits a further 1.5 seconds.
				await Task.Delay(1500);

				if (!(res?["company_logo"]).IsNullOrEmpty())
				{
					CompanyLogoUrl = (string)res["company_logo"];
				}

				// Only a generated_token value of true moves on to the token step; anything else
				// returns to the email step.
				if (!(res?["generated_token"]).IsNullOrEmpty() && (bool)res["generated_token"]) Status = LoginFlowState.Token;
				else Status = LoginFlowState.Email;
			}

			IsEnabled = true;
		}

		private async void DoVerifyToken(object o)
		{
			IsEnabled = false;

			var token_validator = new TokenValidationRule();
			var valid_token = !string.IsNullOrWhiteSpace(Token) && token_validator.Validate(Token, Texts.Culture).IsValid;

			if (valid_token)
			{
				Status = LoginFlowState.Processing;

				var res = await UserStatus.Status.AttemptLogin(Email, Token);

				// Login counts as successful when a response came back without an invalid_token
				// entry.
				if (res != null && res["invalid_token"].IsNullOrEmpty())
				{
					Token = "";
					Status = LoginFlowState.Finished;

					// The dialog host is looked up from the command parameter and closed when one
					// is found.
					var dh = UserStatus.Status.GetDialogHost(o);

					if (dh != null) dh.IsOpen = false;
				}
				else
				{
					Status = LoginFlowState.Token;
				}
			}

			IsEnabled = true;
		}

		/// <summary>
		/// Update fields like logo, etc. from an external message
		/// </summary>
		public void UpdateFromJson(JObject jo)
		{
			// The logo is replaced only when the message carries a non-blank company_logo.
			if (!jo["company_logo"].IsNullOrEmpty() && !string.IsNullOrWhiteSpace((string)jo["company_logo"])) CompanyLogoUrl = (string)jo["company_logo"];
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
