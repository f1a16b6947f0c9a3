/*
 * Downloads an application's installer and saves it in the user profile folder as
 * "<Uuid>_<Version>.exe". GetInstallerBytes finds the download URL from the application record,
 * refreshing the user status first if that record is missing. GetInstaller writes the bytes to
 * disk and reports any failure as a null path.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Brimeto.AuthAPI
{
    public class ApplicationInstaller
    {
        private ApplicationInstaller() { }
        public ApplicationInstaller(LeaseManager leaseManager)
        {
            this.LeaseManager = leaseManager;
        }

        public LeaseManager LeaseManager { get; private set; }

        /// <summary>
        /// Example: Uuid "abc" and Version "2.1" give "abc_2.1.exe".
        /// </summary>
        public string ExecName => this.LeaseManager.Uuid + "_" + this.LeaseManager.Version + ".exe";

        internal string InstallerURL => UserStatus.BaseApiURL + "/installers/" + this.LeaseManager.Uuid;

        public async Task<string> GetInstaller()
        {
            var file = Path.Combine(GlobalInstaller.ExecDirectory, ExecName);
            try
            {
                var result = await this.GetInstallerBytes();
                File.WriteAllBytes(file, result);
            }
            catch
            {
                // A failed download returns null bytes, which makes File.WriteAllBytes throw, so
                // that case also ends here with a null path.
                file = null;
            }

            return file;
        }

        public async Task<byte[]> GetInstallerBytes()
        {
            if (this.LeaseManager.Application == null) await UserStatus.Status.Update();
            var url = this.LeaseManager.Application.InstallerUrl;
            using (var wc = new System.Net.WebClient())
            {
                if (string.IsNullOrWhiteSpace(url))
                {
                    var betaTail = this.LeaseManager.Application.OnBetaChannel ? "?beta=true" : "";
                    var line = await wc.DownloadStringTaskAsync(InstallerURL + betaTail);
                    // The endpoint answers with comma-separated text. The second field, with
                    // spaces and quotes stripped, is the URL, so "x, 'path'" yields "path".
                    url = line.Split(',')[1].Trim().Trim('\'', '"');
                }
                else url = UserStatus.Status.FormURL(url, false);

                byte[] result = null;
                try
                {
                    result = await wc.DownloadDataTaskAsync(new Uri(url));
                }
                catch
                {
                    result = null;
                }
                return result;
            }
        }
    }
}
