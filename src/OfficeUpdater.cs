#pragma warning disable 0436
using Brimeto.Utils;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Threading.Tasks;
namespace Brimeto.AuthAPI {
	public class OfficeUpdater {
		public static IEnumerable<string> GetOfficeTemplateLocations(bool configure=false, bool allowNetworkLocations=false) {
			// A set, so several versions that share one template folder return it once.
			HashSet<string> locations = new HashSet<string>();
			var officeKeyStr = @"Software/Microsoft/Office";
			var securityKeyStr = @"{0}/{1}/Excel/Security/Trusted Locations";
			var optionsKeyStr = @"{0}/{1}/Excel/Options";
			using (var officeKey = RegistryHelper.GetRegistryKey(officeKeyStr, false)) {
				foreach(var version in officeKey.GetSubKeyNames()) {
					try {
						// Only subkeys whose names parse as numbers are treated as Office
						// versions; any other subkey is skipped.
						double.Parse(version, System.Globalization.CultureInfo.InvariantCulture);
					} catch {continue;}
					if (allowNetworkLocations) {
						// Opened writable because AllowNetworkLocations is set to DWORD 1 for
						// every version found.
						using (var securityKey = RegistryHelper.GetRegistryKey(string.Format(securityKeyStr, officeKeyStr, version), true)) {
							securityKey.SetValue("AllowNetworkLocations", 1, RegistryValueKind.DWord);
						}
					}

					// Writable only when configuring; PersonalTemplates is then written if absent
					// and the folder created.
					using (var optionsKey = RegistryHelper.GetRegistryKey(string.Format(optionsKeyStr, officeKeyStr, version), configure)) {
						var tplDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Custom Templates");
						if (optionsKey.GetValueNames().Contains("PersonalTemplates")) {
							tplDir = (string)optionsKey.GetValue("PersonalTemplates");
						} else if (configure) {
							optionsKey.SetValue("PersonalTemplates", tplDir);
						}
						if (configure && !Directory.Exists(tplDir)) Directory.CreateDirectory(tplDir);
						locations.Add(tplDir);
					}
				}
			}
			return locations;
		}

		public static async Task InstallRemoteOfficeTemplate(string templateUri) {
			using System.Net.WebClient wc = new System.Net.WebClient();
			var uri = new Uri(templateUri);
			// The file name is the last path segment, so "/a/b/Report.xltx" gives "Report.xltx".
			string filename = uri.Segments.Last();
			// Configuring first ensures every target folder exists; the same file is downloaded
			// once per folder.
			foreach(var tpls in GetOfficeTemplateLocations(true, true)) {
				await wc.DownloadFileTaskAsync(templateUri, Path.Combine(tpls, filename));
			}
		}
	}
}
