#pragma warning disable 0436
using Brimeto.Utils;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimeto.AuthAPI {
	/// <summary>
	/// Fixed application built from an inline product record rather than fetched data.
	/// </summary>
	internal class TestApp : NORRALINApplication {
		public TestApp() :
			base("00000000-0000-0000-0000-000000000001") {
			// The uuid here must match the one passed to base and the subscribed product uuid.
			// Default amounts 8 and 15 equal the two tier minimums.
			UpdateFromJson(JsonConvert.DeserializeObject<JObject>(@"{
			""name"": ""PlotMan"",
			""uuid"": ""00000000-0000-0000-0000-000000000001"",
			""main_category"": ""autocad"",
			""state"": ""published"",
			""version"": ""23.7.1"",
			""full_name"": ""PlotMan for AutoCAD® software"",
			""pricing"": {
				""scheme"": ""linear"",
				""arg1"": ""50.00"",
				""default_amount_1"": 8,
				""default_amount_2"": 15,
				""tiers"": [
					{
						""min"": 8,
						""discount_percentage"": 8
					},
					{
						""min"": 15,
						""discount_percentage"": 14
					}
				]
			},
			""available"": true,
			""urls"": {
				""web"": ""/en/PlotMan/"",
				""docs"": ""/en/PlotMan/docs/"",
				""thumbnail"": ""/static/thumbnails/PlotMan.png"",
				""install"": ""/static/installer.exe"",
				""trial"": ""/en/PlotMan/trial/"",
				""buy"": ""/en/PlotMan/buy/""
			},
			""meta"": {
				""description"": ""Batch generate PDF files from one or more DWG files.\nAllows numerous input and output settings.\nWith a very intuitive interface in order to facilitate\nits usage and configuration.\n""
			},
			""has_configs"": false,
			""licensed"": true,
			""may_buy"": false,
			""subscriptions"": {
				""company"": {
					""uuid"": ""00000000-0000-0000-0000-000000000002""
				},
				""product"": {
					""uuid"": ""00000000-0000-0000-0000-000000000001""
				},
				""subscriptions"": [
					{
						""first"": ""2018-01-01T00:00:00+0000"",
						""last"": false,
						""amount"": ""infinity""
					}
				],
				""total"": ""infinity""
			},
			""trial"": {
				""available"": false
			},
			""may_use"": true
		}"));
		}
	}

	/// <summary>
	/// Fills Person and Company so a signed-in state has values to show.
	/// </summary>
	internal class UserStatusDesignLoggedIn : UserStatus {
		public UserStatusDesignLoggedIn() {
			Person = new Person() {
				email = "support@vendor.example",
				name = "Test Human"
			};
			Company = new Company() {
				name = "Vendor",
				full_name = "Sample Software Ltd.",
				address = "1 Example Street",
				web = "https://vendor.example",
				uuid = "abc-def"
			};
		}
	}
	/// <summary>
	/// Keeps only the base defaults, with no Person or Company set.
	/// </summary>
	internal class UserStatusDesignLoggedOut : UserStatus {
		public UserStatusDesignLoggedOut() : base() {}
	}
	/// <summary>
	/// LicenseChecked stays at its base value and no Application is attached.
	/// </summary>
	internal class LeaseManagerChecking : LeaseManager {
		public LeaseManagerChecking() : base("abc-def","abc-def") {

		}
	}
	internal class LeaseManagerLicensed : LeaseManager {
		public LeaseManagerLicensed() : base("abc-def","abc-def") {
			// Set together with Application so the lease reads as checked and licensed for
			// TestApp.
			LicenseChecked = true;
			Application = new TestApp();
		}
	}
}
