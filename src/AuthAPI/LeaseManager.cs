/*
 * Tracks one licensed product's identity, lease status, help-menu entries and capability claims,
 * and raises property-change notifications so bound WPF views stay current. The constructor runs
 * SetupCommon, which builds the fixed help entries, the read-only wrappers and the per-product
 * registry settings, and loads an RSA public key from a JSON key object. CheckLicense then
 * downloads a lease for the product's Uuid and stores it in the licensing settings. It verifies
 * the lease's signed proof with that key and sets Client, CapabilityChecks and LeaseState from the
 * proof's claims. Computed properties such as WindowTitle, InstalledVersion and LeaseString read
 * their inputs on every access, so the setters of those inputs raise change events for them too.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.IO;
using Brimeto.Utils;
using MaterialDesignThemes.Wpf;

namespace Brimeto.AuthAPI
{
    /// <summary>
    /// Setters here raise PropertyChanged only when the value really changes, comparing strings
    /// ordinally and other values with Equals.
    /// </summary>
    public class LeaseManager : INotifyPropertyChanged
    {
        private string name;
        private string client;
        private string uuid;
        private string version;
        private LeaseState leaseState;
        private bool licenseChecked = false;
        private NORRALINApplication application;
        private AppHelpEntry activeAppHelp;
        /// <summary>
        /// Backing list behind the read-only AppHelpEntries view; ResetAppHelpEntries edits it in
        /// place, so bound views get single add and remove notifications instead of a new
        /// collection.
        /// </summary>
        private ObservableCollection<AppHelpEntry> mutableAppHelpEntries = new ObservableCollection<AppHelpEntry>();
        private ReadOnlyObservableCollection<AppHelpEntry> appHelpEntries;
        /// <summary>
        /// The fixed entries built by SetupCommon; ResetAppHelpEntries keeps these and removes
        /// every other entry.
        /// </summary>
        private List<AppHelpEntry> genericAppHelpEntries = new List<AppHelpEntry>();
        /// <summary>
        /// Filled from the verified lease's capabilities claim. CapabilityChecks wraps this same
        /// instance read-only, so clearing and refilling it here changes what readers see.
        /// </summary>
        private Dictionary<string, string> mutableCapabilityChecks = new Dictionary<string, string>();
        private ReadOnlyDictionary<string, string> capabilityChecks;
        private string pubKeyString;
        /// <summary>
        /// Key used to verify the lease proof, imported from the n and e members of PubKeyString.
        /// </summary>
        private RSACryptoServiceProvider pubKey;
        private Newtonsoft.Json.Linq.JObject pubKeyObject;
        private RegistryHelper settings;

        /// <summary>
        /// A CLM Lease with methods to fetch remote leases etc.
        /// </summary>

        public string Name
        {
            get => name;
            // Also notifies WindowTitle, InstalledVersion and BundleDirectory, because each is
            // computed from Name on every read.
            private set
            {
                if (string.Equals(name, value, StringComparison.Ordinal)) return;
                name = value;
                OnPropertyChanged(nameof(WindowTitle));
                OnPropertyChanged(nameof(InstalledVersion));
                OnPropertyChanged(nameof(BundleDirectory));
                OnPropertyChanged(nameof(Name));
            }
        }
        public string Client
        {
            get => client;
            private set
            {
                if (string.Equals(client, value, StringComparison.Ordinal)) return;
                client = value;
                OnPropertyChanged(nameof(WindowTitle));
                OnPropertyChanged(nameof(Client));
            }
        }
        public string Uuid
        {
            get => uuid;
            // RelativeLeasePath and LeaseString are keyed by Uuid, so a new Uuid points them at a
            // different stored lease.
            private set
            {
                if (string.Equals(uuid, value, StringComparison.Ordinal)) return;
                uuid = value;
                OnPropertyChanged(nameof(RelativeLeasePath));
                OnPropertyChanged(nameof(LeaseString));
                OnPropertyChanged(nameof(Uuid));
            }
        }
        public string Version
        {
            get => version;
            private set
            {
                if (string.Equals(version, value, StringComparison.Ordinal)) return;
                version = value;
                OnPropertyChanged(nameof(WindowTitle));
                OnPropertyChanged(nameof(Version));
            }
        }
        public LeaseState LeaseState
        {
            get => leaseState;
            private set
            {
                if (leaseState == value) return;
                leaseState = value;
                OnPropertyChanged(nameof(WindowTitle));
                OnPropertyChanged(nameof(LeaseState));
            }
        }
        public bool LicenseChecked
        {
            get => licenseChecked;
            // WindowTitle switches to its long form with client and trial marker once this is
            // true.
            protected set
            {
                if (licenseChecked == value) return;
                licenseChecked = value;
                OnPropertyChanged(nameof(WindowTitle));
                OnPropertyChanged(nameof(LicenseChecked));
            }
        }
        public NORRALINApplication Application
        {
            get => application;
            internal set
            {
                if (Equals(application, value)) return;
                application = value;
                OnPropertyChanged(nameof(Application));
            }
        }

        public AppHelpEntry ActiveAppHelp
        {
            get => activeAppHelp;
            set
            {
                if (Equals(activeAppHelp, value)) return;
                activeAppHelp = value;
                OnPropertyChanged(nameof(ActiveAppHelp));
            }
        }

        public ObservableCollection<AppHelpEntry> MutableAppHelpEntries {
            get => mutableAppHelpEntries;
            private set
            {
                if (Equals(mutableAppHelpEntries, value)) return;
                mutableAppHelpEntries = value;
                OnPropertyChanged(nameof(MutableAppHelpEntries));
            }
        }

        public ReadOnlyObservableCollection<AppHelpEntry> AppHelpEntries
        {
            get => appHelpEntries;
            private set
            {
                if (Equals(appHelpEntries, value)) return;
                appHelpEntries = value;
                OnPropertyChanged(nameof(AppHelpEntries));
            }
        }

        private List<AppHelpEntry> GenericAppHelpEntries
        {
            get => genericAppHelpEntries;
            set
            {
                if (Equals(genericAppHelpEntries, value)) return;
                genericAppHelpEntries = value;
                OnPropertyChanged(nameof(GenericAppHelpEntries));
            }
        }

        /// <summary>
        ///  Returns currently set active app help item
        /// </summary>
        public AppHelpEntry ResetAppHelpEntries(IEnumerable<AppHelpEntry> customAppHelpEntries = null,AppHelpEntry activeHelpEntry = null)
        {
            // Drops every entry that is not a generic one, i.e. custom entries from an earlier
            // call; ToArray snapshots the matches so the collection can be edited while looping.
            // Example: generic [NeedHelp, Docs], current [NeedHelp, Docs, X] and custom [Y] end as
            // [NeedHelp, Docs, Y].
            foreach (var item in MutableAppHelpEntries.Where(h => !GenericAppHelpEntries.Contains(h)).ToArray()) {
                MutableAppHelpEntries.Remove(item);
            }
            // Appends any generic entry missing from the list, as after SetupCommon has replaced
            // the generic instances.
            foreach (var item in GenericAppHelpEntries.Where(h => !MutableAppHelpEntries.Contains(h)).ToArray()) {
                MutableAppHelpEntries.Add(item);
            }

            if (customAppHelpEntries != null)
            {
                // Custom entries are appended with no duplicate check, so an entry passed twice is
                // listed twice.
                foreach (var item in customAppHelpEntries)
                {
                    MutableAppHelpEntries.Add(item);
                }
            }
            if (activeHelpEntry != null && !MutableAppHelpEntries.Contains(activeHelpEntry))
            {
                MutableAppHelpEntries.Add(activeHelpEntry);
            }
            // Without an active entry, a new default Help entry is made active and returned, but
            // it is not added to the list.
            var retEntry = activeHelpEntry
                ?? new AppHelpEntry()
                {
                    Icon = PackIconKind.Help,
                    Title = View.Texts.Help
                };
            ActiveAppHelp = retEntry;
            return retEntry;
        }

        private Dictionary<string, string> MutableCapabilityChecks
        {
            get => mutableCapabilityChecks;
            set
            {
                if (Equals(mutableCapabilityChecks, value)) return;
                mutableCapabilityChecks = value;
                OnPropertyChanged(nameof(MutableCapabilityChecks));
            }
        }

        public ReadOnlyDictionary<string, string> CapabilityChecks
        {
            get => capabilityChecks;
            private set
            {
                if (Equals(capabilityChecks, value)) return;
                capabilityChecks = value;
                OnPropertyChanged(nameof(CapabilityChecks));
            }
        }

        /// <summary>
        /// JSON key object with base64url members n and e, read by SetupCommon; when it is null,
        /// SetupCommon leaves PubKey as it was.
        /// </summary>
        public string PubKeyString
        {
            get => pubKeyString;
            private set
            {
                if (string.Equals(pubKeyString, value, StringComparison.Ordinal)) return;
                pubKeyString = value;
                OnPropertyChanged(nameof(PubKeyString));
            }
        }

        private RSACryptoServiceProvider PubKey
        {
            get => pubKey;
            set
            {
                if (Equals(pubKey, value)) return;
                pubKey = value;
                OnPropertyChanged(nameof(PubKey));
            }
        }

        private Newtonsoft.Json.Linq.JObject PubKeyObject
        {
            get => pubKeyObject;
            set
            {
                if (Equals(pubKeyObject, value)) return;
                pubKeyObject = value;
                OnPropertyChanged(nameof(PubKeyObject));
            }
        }

        [Obsolete("WindowTitle is deprecated in lieu of newer WPF interfaces")]
        public string WindowTitle
        {
            get
            {
                // After a license check, e.g. Name Tool, Version 1.2, Client ClientA and a trial
                // lease give "Tool v1.2 TRIAL for ClientA"; before it, only "Tool v1.2".
                if (LicenseChecked) {
                    return string.Format("{0} v{1}{3} for {2}", 
                        Name, Version, Client, LeaseState == LeaseState.Trial ? " TRIAL" : "");
                } else {
                    return string.Format("{0} v{1}", Name, Version);
                }
            }
        }

        public override string ToString()
        {
            return Name + " v" + Version;
        }
        /// <summary>
        /// Uuid is set first so the lease path is ready; the empty version and null key mean PubKey
        /// stays null until SetupCommon is called again with a key.
        /// </summary>
        internal LeaseManager(string uuid, string name)
        {
            /// <summary>
            /// Initialises the LeaseManager Object with uuid and name of calling application
            /// </summary>
            Uuid = uuid;
            SetupCommon(name, "", null);
        }

        /// <summary>
        /// Resets the object for a product: rebuilds the generic help entries, sets Name, Version
        /// and a placeholder client, creates Settings under the new Name and returns the lease
        /// state to NoAuth. Repeated calls replace the help entries without duplicating them.
        /// </summary>
        internal void SetupCommon(string name, string version, string pubKey)
        {
            // Any failure while building help entries is swallowed, so the product fields below
            // are still initialised.
            try
            {
                // The read-only view is created once, so views bound to AppHelpEntries keep the
                // same object across repeated SetupCommon calls.
                if (AppHelpEntries == null)
                {
                    AppHelpEntries = new ReadOnlyObservableCollection<AppHelpEntry>(MutableAppHelpEntries);
                }
                // Clearing first and then calling ResetAppHelpEntries replaces the earlier generic
                // instances instead of adding a second set.
                GenericAppHelpEntries.Clear();
                var needHelpBtn = new AppHelpEntry()
                {
                    Icon = PackIconKind.Lifebuoy,
                    ToolTip = View.Texts.NeedHelpToolTip,
                    Title = View.Texts.NeedHelp,
                    Action = () =>
                    {
                        UserStatus.Status.AppNeedHelpCommand.Execute(this.Application);
                    },
                };
                GenericAppHelpEntries.Add(needHelpBtn);

                var docsBtn = new AppHelpEntry()
                {
                    Icon = PackIconKind.TextBoxOutline,
                    ToolTip = View.Texts.DocsToolTip,
                    Title = View.Texts.Docs,
                    Action = () =>
                    {
                        // Name and Application are read when the entry is clicked, not when it is
                        // built; e.g. language code en and Name Tool give /en/Tool/docs/ unless
                        // the application supplies a docs URL.
                        string docs_path = $"/{UserStatus.Status.APILangCode}/{Name}/docs/";
                        if (Application?.Urls != null && Application.Urls.ContainsKey("docs")) {
                            docs_path = Application.Urls["docs"];
                        }
                        UserStatus.Status.OpenSSOUrlCommand.Execute(docs_path);
                    },
                };
                GenericAppHelpEntries.Add(docsBtn);

                ResetAppHelpEntries(null, null);
            }
            catch { }

            Name = name;
            Version = version;
            Client = "*Unregistered*";
            // Settings is keyed by Name, so it must be created after Name is assigned.
            Settings = new RegistryHelper(Name);
            LeaseState = LeaseState.NoAuth;
            // A new wrapper over the same dictionary, so capabilities filled in by a later
            // CheckLicense appear through it.
            CapabilityChecks = new ReadOnlyDictionary<string, string>(MutableCapabilityChecks);
            PubKeyString = pubKey;

            if (PubKeyString != null) {
                // This part is outside the try above, so malformed key JSON throws out of
                // SetupCommon.
                PubKeyObject = Newtonsoft.Json.Linq.JObject.Parse(PubKeyString);
                PubKey = new RSACryptoServiceProvider();

                PubKey.ImportParameters(new RSAParameters() {
                    Modulus = Jose.Base64Url.Decode((string)PubKeyObject["n"]),
                    Exponent = Jose.Base64Url.Decode((string)PubKeyObject["e"])
                });
            }
        }


        ///<summary>
        ///Relative settings path under which the lease blob is stored.
        ///</summary>
        string RelativeLeasePath
        {
            // For Uuid u1 the path is /u1/Lease.
            get => string.Format("/{0}/Lease", Uuid);
        }

        /// <summary>
        /// Gets or sets the lease string from registry, may be null if not string found
        /// </summary>
        internal string LeaseString
        {
            get
            {
                // Read from the licensing product's settings on every access, not cached.
                var lease = UserStatus.LicensingProduct.GetProductSetting(RelativeLeasePath);
                return lease;
            }
            private set
            {
                // Skips the write when the stored value already matches.
                if (String.Equals(LeaseString, value, StringComparison.Ordinal)) return;
                UserStatus.LicensingProduct.SetProductSetting(RelativeLeasePath, value);
                OnPropertyChanged(nameof(LeaseString));
            }
        }

        /// <summary>
        /// Causes a remote getting and check of a valid application lease
        /// </summary>
        /// <returns>New remote lease, defaults to NoAuth</returns>
        public async Task<LeaseState> CheckLicense()
        {
            // Failures registering the startup task are ignored so the license check still runs.
            try {
                // Teke care of autoloading
                GlobalInstaller.EnsureStartupTask(true,true);
            } catch { }
            Exception _ex = null;
            LeaseState state = LeaseState.NoAuth;
            // The lease stored before the request; it is sent with the request and kept as the
            // fallback if the download does not replace it.
            string old_leaseStr = this.LeaseString;

            try {
                using (WebClient wc = new WebClient())
                {
                    // A successful response is written straight to the settings store as the new
                    // lease.
                    LeaseString = await wc.DownloadStringTaskAsync(AuthURL(old_leaseStr));
                }                
            } catch (System.Net.WebException wex) {
                _ex = wex;
                // On authorisation errors, remove stored license.
                // This *does not* actually remove activation on server!
                try {
                    var resp = wex.Response as System.Net.HttpWebResponse;
                    // A failure with no HTTP response leaves resp null; the resulting exception is
                    // swallowed and the original error stays in _ex.
                    switch (resp.StatusCode) {
                        // 401, 403 and 404 discard both the stored and the fallback lease and
                        // clear the error, so the check ends as NoAuth without reporting.
                        case System.Net.HttpStatusCode.Unauthorized:
                        case System.Net.HttpStatusCode.Forbidden:
                        case System.Net.HttpStatusCode.NotFound:
                            old_leaseStr = null;
                            LeaseString = null;
                            _ex = null;
                            break;
                        // 409 marks the state Outdated; if a stored lease remains, the parse below
                        // derives the state from it again and replaces this.
                        case System.Net.HttpStatusCode.Conflict:
                            state = LeaseState.Outdated;
                            break;
                        default:
                            break;
                    }
                } catch { }
            } catch (Exception xt) {
                var ex = xt;
                _ex = ex;
            }
            // Puts the earlier lease back if the stored value became null while a previous one is
            // still held.
            if (LeaseString == null && old_leaseStr != null) LeaseString = old_leaseStr;

            if (LeaseString != null) {
                // If leasestring was retreived, test it
                try {
                    var lease = Newtonsoft.Json.Linq.JObject.Parse(LeaseString);
                    // Only status 200 carries a lease proof to verify; 409 means Outdated and
                    // anything else NoAuth.
                    switch ((int)lease["status"]) {
                        case 200:
                            string lease_proof = (string)lease["lease_proof"];
                            var JWTSettings = new Jose.JwtSettings();
                            // Checks the RS512 signature with PubKey; a bad signature throws, and
                            // the catch below sets NoAuth.
                            string payload_str = Jose.JWT.Decode(lease_proof, PubKey, Jose.JwsAlgorithm.RS512, JWTSettings);
                            var payload = Newtonsoft.Json.Linq.JObject.Parse(payload_str);

                            double now = DateHelper.CurrentTimestamp();
                            // Allows 30 h (108000 s) of clock skew. With now 1000000, exp 900000
                            // passes because 1000000 - 108000 = 892000 is not later, while iat
                            // 1200000 fails because it exceeds 1108000. The issuer must also be
                            // the licensing host and the audience this product's Uuid.
                            bool valid = (now - 30 * 3600)  <= (double)payload["exp"]
                                    && (double)payload["iat"] <= (now + 30 * 3600)
                                    && (double)payload["nbf"] <= (now + 30 * 3600)
                                    && (string)payload["iss"] == WebClient.LicensingHost
                                    && (string)payload["aud"] == Uuid;
                            if (!valid) throw new System.FormatException("Invaild JWT");

                            // check that uuid is matching
                            var _product = (Newtonsoft.Json.Linq.JObject)payload["product"];
                            string _uuid = (string)_product["uuid"];
                            if (_uuid != Uuid) throw new System.FormatException("Got wrong UUID");

                            var _client = (Newtonsoft.Json.Linq.JObject)payload["client"];
                            // A missing trial claim counts as a full license.
                            bool trial = payload["trial"] != null && (bool)payload["trial"];

                            Client = (string)_client["name"];
                            // Cleared first so capabilities of an earlier lease never remain. If
                            // the claim cannot be converted to string pairs, ToObject throws
                            // before any entry is added, so the dictionary stays empty while the
                            // lease is still accepted.
                            MutableCapabilityChecks.Clear();
                            try {
                                if (payload["capabilities"] != null) {
                                    foreach (var kp in payload["capabilities"].ToObject<Dictionary<string, string>>()) {
                                        MutableCapabilityChecks[kp.Key] = kp.Value;
                                    }
                                }
                            } catch { }
                            // All should be checked out now..
                            state = trial ? LeaseState.Trial : LeaseState.Licensed;
                            break;
                        case 409:
                            state = LeaseState.Outdated;
                            break;
                        // 401, 403 and any status not listed all give NoAuth.
                        case 401:
                        case 403:
                        default:
                            // Some unknown error
                            state = LeaseState.NoAuth;
                            break;
                    }
                } catch (Exception xt) {
                    // Any parse, signature or claim failure ends as NoAuth and is recorded for
                    // SendException.
                    var ex = xt;
                    _ex = ex;
                    state = LeaseState.NoAuth;
                }
            }

            if (_ex != null) {
                SendException(_ex);
            }
            // pick up URL settings if not already recieved
            try {
                // Refreshes global status when it was never loaded or was read only from the
                // registry; failures are ignored.
                if (!UserStatus.Status.HasBeenInitialised || UserStatus.Status.ReadFromRegistry) await UserStatus.Status.Update();
            } catch { }

            LeaseState = state;
            LicenseChecked = true;

            // The setters above notify only on a change; these extra events tell listeners a check
            // has finished even when state and flag are unchanged.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LeaseState"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LicenseChecked"));
            return LeaseState;
        }

        void SendException(Exception ex) 
        { 
        }

        /// <summary>
        /// Gets the URL to use for authentication
        /// </summary>
        private string AuthURL(string old_lease = null)
        {
            // Example: base B, Uuid u1, Version 1.0 and a stored lease whose lease_proof is P give
            // B/get_auth/u1/?v=1.0&lease_proof=P; a blank or unparsable old lease leaves out the
            // lease_proof part.
            string lease = "";

            if (!string.IsNullOrWhiteSpace(old_lease)) {
                try {
                    // Parse old lease to see if it is at all valid
                    var oldLease = Newtonsoft.Json.Linq.JObject.Parse(old_lease);
                    // if no error, append
                    lease = string.Format("&lease_proof={0}", oldLease["lease_proof"]);
                }
                catch { }
            }
            string ret = string.Format("{0}/get_auth/{1}/?v={2}{3}", UserStatus.BaseApiURL, Uuid, Version, lease);
            return ret;
        }

        /// <summary>
        /// Returns store application version (previously installed) for this product
        /// </summary>
        public string InstalledVersion
        {
            get
            {
                // Try preferred reigstry location first 
                var registry = new RegistryHelper($"NORRALIN{Name}");
                // Reads the key named NORRALIN plus Name first and falls back to Settings, the key
                // named after Name alone.
                string installedVersion = registry.GetProductSetting("InstalledVersion");
                if (!string.IsNullOrWhiteSpace(installedVersion)) {
                    return installedVersion;
                } else {
                    // Fall back to duplicate entry
                    return Settings.GetProductSetting("InstalledVersion");
                }
            }
            set
            {
                // Compares against the getter's combined result, so a value found only in the
                // fallback location already counts as current.
                if (String.Equals(InstalledVersion, value, StringComparison.Ordinal)) return;
                Settings.SetProductSetting("InstalledVersion", value);
                // Writes both locations so either lookup in the getter finds the same value.
                new RegistryHelper($"NORRALIN{Name}").SetProductSetting("InstalledVersion", value);
                OnPropertyChanged(nameof(InstalledVersion));
            }
        }

        /// <summary>
        /// Gets the latest versions stored for this product
        /// </summary>
        public async Task<CandidateVersion> LatestVersion()
        {
            string lv = null;
            bool betaChannel = false;
            try
            {
                // Loads global status when no Application is attached yet.
                if (this.Application == null) await UserStatus.Status.Update();
                betaChannel = this.Application?.OnBetaChannel ?? false;
                // If Application is still null this throws; the catch leaves lv null and the
                // method returns null.
                lv = betaChannel ? this.Application.VersionBeta : this.Application.Version;
            } catch { }
            if (string.IsNullOrWhiteSpace(lv)) return null;
            return new CandidateVersion() { Version = lv, Beta = betaChannel };
        }
        int GetCounter(string name)
        {
            // A missing or non-numeric setting counts as 0, since int.Parse throws on both and the
            // exception is swallowed.
            string cVal = Settings.GetProductSetting(name);
            int ret = 0;
            try
            {
                ret = int.Parse(cVal);
            } catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Gets and sets the number of locally processed files.
        /// </summary>
        public int LocalFilesProcessed
        {
            get
            {
                return GetCounter("LocalFilesProcessed");
            }
            set
            {
                // Compares with the stored count so an unchanged value is not rewritten; counts
                // are stored as strings.
                if (LocalFilesProcessed == value) return;
                Settings.SetProductSetting("LocalFilesProcessed", value.ToString());
                OnPropertyChanged(nameof(LocalFilesProcessed));
            }
        }
        /// <summary>
        /// Same storage scheme as LocalFilesProcessed, under the LocalExecutions key.
        /// </summary>
        public int LocalExecutions
        {
            get
            {
                return GetCounter("LocalExecutions");
            }
            set
            {
                if (LocalExecutions == value) return;
                Settings.SetProductSetting("LocalExecutions", value.ToString());
                OnPropertyChanged(nameof(LocalExecutions));
            }
        }

        public RegistryHelper Settings
        {
            get => settings;
            private set
            {
                if (Equals(settings, value)) return;
                settings = value;
                // These three properties read through Settings, so replacing it reports them as
                // changed.
                OnPropertyChanged(nameof(InstalledVersion));
                OnPropertyChanged(nameof(LocalFilesProcessed));
                OnPropertyChanged(nameof(LocalExecutions));
                OnPropertyChanged(nameof(Settings));
            }
        }

        public string BundleDirectory
        {
            // Per-user plugin folder under ApplicationData; e.g. Name Tool ends in
            // ApplicationPlugins\Tool.bundle.
            get => Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Autodesk", "ApplicationPlugins", $"{Name}.bundle");
        }

        #region INotifyPropertyChanged Members  
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Lets derived classes raise prebuilt event arguments; the string overload below wraps a
        /// property name.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
