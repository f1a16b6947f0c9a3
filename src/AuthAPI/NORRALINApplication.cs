/*
 * Holds one application's catalogue, license and trial data as parsed from a JSON object. It turns
 * that data into values a WPF view binds to: a status, days left, tooltips and a progress icon. It
 * also keeps a per-app folder of downloaded config archives in step with the server. The
 * constructor fixes only the uuid, the Urls wrapper and a placeholder install record, and
 * UpdateFromJson fills everything else, so the derived properties mean little before that call.
 * Most GUI values build on DaysLeft through Progress. SyncConfigs compares the server's config
 * list with the local one, deletes stale copies and then downloads the rest, storing each config
 * as a folder plus a sibling version file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Brimeto.AuthAPI.View;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PropertyChanged;

namespace Brimeto.AuthAPI
{

/// <summary>
/// The attribute has the PropertyChanged weaver raise change events from property setters; members
/// without a setter of their own raise events by hand below.
/// </summary>
[AddINotifyPropertyChangedInterface]
    public class NORRALINApplication : INotifyPropertyChanged
    {
        #region Logging
        /// <summary>
        /// The logger is created on first use and then shared by all instances.
        /// </summary>
        private static Lazy<NLog.Logger> _logger = new Lazy<NLog.Logger>(NORRALINLoggerManager.ClassLogger); public static NLog.Logger Logger => _logger.Value;
        #endregion

        public event PropertyChangedEventHandler? PropertyChanged;

        #region Users
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public bool MatchesFilter { get; internal set; } = true;
        #endregion
        
        internal NORRALINApplication(string uuid) {
            Uuid = uuid;
            // Urls wraps the same MutableUrls instance for the object's whole life, so later
            // changes to MutableUrls show through Urls without reassigning it.
            Urls = new ReadOnlyDictionary<string, string>(MutableUrls);
            // The uuid stands in for the name until UpdateFromJson supplies a real name and
            // replaces this record.
            InstallInformation = new AppInstallInformation(Uuid, Uuid);
        }

        internal JObject JsonApp { get; set; }

        #region app.json
        public string Name { get; protected set; }
        public string Description { get; protected set; }
        public string Uuid { get; protected set; }
        public string MainCategory { get; protected set; }
        public string State { get; protected set; }
        public string Version { get; protected set; }
        public string VersionBeta { get; protected set; }

        /// <summary>
        /// No backing field: the channel is read from the product settings under Name on every get,
        /// and reads as false while Name is blank.
        /// </summary>
        public bool OnBetaChannel {
            get => !string.IsNullOrWhiteSpace(Name) && "beta" == new Utils.RegistryHelper(Name!).GetProductSetting("UpdateChannel");
            set {
                // Returning early on an unchanged value stops repeated writes and events; it also
                // costs one settings read per set.
                if (OnBetaChannel == value) return;
                // With a blank Name nothing is stored, yet both events below are still raised.
                if (!string.IsNullOrWhiteSpace(Name))
                    new Utils.RegistryHelper(Name!).SetProductSetting("UpdateChannel", value ? "beta" : null);
                // we also changed the update channel tooltip:
                OnPropertyChanged(new (nameof(UpdateChannelToolTip)));
                
                // only to force updates on the listening outside
                OnPropertyChanged(new (nameof(OnBetaChannel)));
            }
        }
        /// <summary>
        /// Derived from OnBetaChannel, which is why the OnBetaChannel setter raises the event for
        /// this name.
        /// </summary>
        public string UpdateChannelToolTip => OnBetaChannel ? Texts.OnBetaChannel : Texts.OnStableChannel;
        
        public string FullName { get; protected set; }

        public bool AppNeedsUpdate { get; internal set; } = false;

        public bool IsFree { get; protected set; } = false;
        public bool IsAvailable { get; protected set; } = false;
        public Dictionary<string, string> MutableUrls { get; protected set; } = new();
        public ReadOnlyDictionary<string, string> Urls { get; protected set; }

        public string LogoUrl {
            get {
                if (Urls.ContainsKey("icon") && !string.IsNullOrWhiteSpace(Urls["icon"])) {
                    if (Urls["icon"].StartsWith("/")) {
                        return $"https://{WebClient.LicensingHost}{Urls["icon"]}";
                    }
                    return Urls["icon"];
                }
                return $"https://{WebClient.LicensingHost}/static/icons/{Name}.png";
            }
        }
        
        #endregion
        

        public string? InstallerUrl { get; private set; } = null;
        

        #region License
        public bool IsLicensed { get; protected set; }
        public bool MayBuy { get; protected set; }
        public bool SubscriptionIsOpenEnd { get; protected set; } = false;
        public DateTime? SubscriptionEnd { get; protected set; }
        public bool MayUse { get; protected set; } = false;

        public bool IsTrialAvailable { get; protected set; } = false;
        public bool IsTrial { get; protected set; }
        /// <summary>
        /// Stands in for "days left" when a subscription is open-ended; 999 keeps Progress at
        /// Slice, so GUIStatusIcon shows the infinity icon.
        /// </summary>
        private static readonly int OpenEndDaysDefault = 999;
        public DateTime? TrialExpiry { get; protected set; }

        /// <summary>
        /// A trial is timed by its expiry date and anything else by the latest subscription end, so
        /// an active trial hides the subscription date.
        /// </summary>
        public DateTime? MayUseEnd => IsTrial ? TrialExpiry : SubscriptionEnd;

        #endregion


        #region install
        public AppInstallInformation? InstallInformation { get; protected set; } = null;
        #endregion

        #region gui

        /// <summary>
        /// Order matters: an update need and a free app win over any license state, and a negative
        /// DaysLeft (no usable end) gives Unlicensed before Progress is checked.
        /// </summary>
        public ApplicationGUIStatus GUIStatus {
            get {
                if (AppNeedsUpdate)
                    return ApplicationGUIStatus.AppNeedsUpdate;
                else if (IsFree)
                    return ApplicationGUIStatus.FreeApp;
                else if (DaysLeft < 0) {
                    return ApplicationGUIStatus.Unlicensed;
                }

                if (Progress == LicenseProgressStatus.GetInTouch)
                    return ApplicationGUIStatus.GetInTouch;
                else if (IsTrial)
                    return ApplicationGUIStatus.Trial;
                else
                    return ApplicationGUIStatus.Licensed;
            }
        }

        /// <summary>
        /// TimeSpan.Days truncates toward zero, so 2.9 days gives 2 and a span of -0.5 days gives
        /// 0, not -1.
        /// </summary>
        public int DaysLeft {
            get {
                // get the correct end
                if (SubscriptionIsOpenEnd) {
                    return OpenEndDaysDefault;
                }

                // Without permission to use or without a known end date the result is -1, which
                // GUIStatus treats as unlicensed.
                if (!MayUse || !MayUseEnd.HasValue) return -1;
                return (MayUseEnd.Value - DateTime.Now).Days;
            }
        }

        /// <summary>
        /// Open end wins over a concrete date; the date is formatted yyyy-MM-dd and placed into the
        /// concrete-date text, which is then placed into the outer template.
        /// </summary>
        public string LicenseStateLicensedToolTip {
            get {
                string template = Texts.LicenseStateLicensedToolTip;
                if (SubscriptionIsOpenEnd)
                    return string.Format(template, Texts.LicenseStateLicensedToolTipOpenEnd);
                if (MayUse && MayUseEnd.HasValue) {
                    return string.Format(template,
                        string.Format(Texts.LicenseStateLicensedToolTipConcreteDate,
                            MayUseEnd.Value.ToString("yyyy-MM-dd")));
                }

                return string.Format(template, Texts.LicenseStateLicensedToolTipUnknownTime);
            }
        }
        
        public string LicenseStateTrialToolTip {
            get {
                // Example: 5 days left gives the general text with 5 filled in; 1 gives the
                // "tomorrow" text and -1 the "expired" text.
                int days = DaysLeft;
                if (days < 0)
                    return Texts.LicenseStateTrialToolTipExpired;
                if (days == 0)
                    return Texts.LicenseStateTrialToolTipToday;
                if (days == 1)
                    return Texts.LicenseStateTrialToolTipTomorrow;
                return string.Format(Texts.LicenseStateTrialToolTip, days);
            }
        }
        
        /// <summary>
        /// Buckets: -1 to 3 days is GetInTouch, 4 to 15 is UseNumber and 16 or more (including the
        /// open-end 999) is Slice.
        /// </summary>
        public LicenseProgressStatus Progress {
            get {
                var daysLeft = DaysLeft;
                if (daysLeft <= 3) return LicenseProgressStatus.GetInTouch;
                if (daysLeft <= 15) return LicenseProgressStatus.UseNumber;
                return LicenseProgressStatus.Slice;
            }
        }

        public PackIconKind GUIStatusIcon {
            get {
                int daysLeft = DaysLeft;
                Type enumType = PackIconKind.Help.GetType();
                switch (Progress) {
                    case LicenseProgressStatus.Slice:
                        if (SubscriptionIsOpenEnd)
                            return PackIconKind.InfinityCircle;
                        int cycleDays = 180;
                        // The circle fills as the end nears over a 180-day cycle: 90 days gives 8
                        // + round(-4) = 4, so CircleSlice4; 16 days gives 8 + round(-0.71) = 7;
                        // 180 or more days gives 0 or less and so CheckCircle.
                        int circleDiv = 8 + (int) Math.Round((-8 * daysLeft / (double) cycleDays));

                        if (circleDiv < 1) return PackIconKind.CheckCircle;
                        if (circleDiv > 7) return PackIconKind.CloseCircle;
                        try {
                            // The icon is looked up by name, so a value without a matching enum
                            // member gives the question-mark icon instead of an exception.
                            return  (PackIconKind) Enum.Parse(enumType, $"CircleSlice{circleDiv}");
                        }
                        catch (Exception) {
                            return PackIconKind.QuestionMarkCircle;
                        }
                    case LicenseProgressStatus.UseNumber:
                        // In this bucket DaysLeft is 4 to 15; only 4 to 9 have a numbered circle
                        // icon, and 10 to 15 get the help icon.
                        if (daysLeft > 9)
                            return PackIconKind.Help;
                        if (daysLeft < 0)
                            return PackIconKind.ExclamationThick;
                        try {
                            return  (PackIconKind) Enum.Parse(enumType, $"Number{daysLeft}Circle");
                        }
                        catch (Exception) {
                            return PackIconKind.QuestionMarkCircle;
                        }
                    default: // (NORRALINApplication.LicenseProgressStatus.GetInTouch)
                        return PackIconKind.Warning;
                }
            }
        }
        #endregion
        #region methods
        

        /// <summary>
        /// Passing only name and uuid through UpdateFromJson resets every other parsed field to
        /// false or null, while the identity and install record are kept.
        /// </summary>
        public void Clean() {
            UpdateFromJson(JObject.FromObject(
                new Dictionary<string, string> {
                    {"name", Name},
                    {"uuid", Uuid}
                }
            ));
        }
        /// <summary>
        /// Updates this object from a JObject containing information about App
        /// </summary>
        /// <param name="jo"></param>
        public void UpdateFromJson(JObject jo) {
            // ReSharper disable NullableWarningSuppressionIsUsed
            JsonApp = jo;
            // Cleared on each update; it is set to true again only from elsewhere, through its
            // internal setter.
            AppNeedsUpdate = false;

            Name = (string) jo["name"];
            Description = (string) jo["meta"]?["description"];
            Uuid = (string) jo["uuid"];
            MainCategory = (string) jo["main_category"];
            State = (string) jo["state"];
            Version = (string) jo["version"];
            VersionBeta = (string) jo["version_beta"];
            // Without a separate beta version, beta users see the stable version.
            if (string.IsNullOrWhiteSpace(VersionBeta))
                VersionBeta = Version;
            FullName = (string) jo["full_name"];
            // Each flag stays false unless the key is present and non-empty, so a missing key
            // never hits the explicit cast.
            IsFree = jo["pricing"].IsNullOrEmpty() == false && (string) jo["pricing"]!["scheme"] == "free";
            IsAvailable = jo["available"].IsNullOrEmpty() == false && (bool) jo["available"]!;
            InstallerUrl = (string) jo["installer_url"];
            // The dictionary is cleared rather than replaced so that the Urls wrapper keeps
            // pointing at it.
            MutableUrls.Clear();
            if (jo["urls"].IsNullOrEmpty() == false) {
                foreach (var url in jo["urls"].ToObject<Dictionary<string, string>>()) 
                    MutableUrls[url.Key] = url.Value;
            }

            IsLicensed = jo["licensed"].IsNullOrEmpty() == false && (bool) jo["licensed"]!;
            // A free app is never offered for purchase, whatever the server sends.
            MayBuy = !IsFree && jo["may_buy"].IsNullOrEmpty() == false && (bool) jo["may_buy"]!;

            // start in assuming that it has never been Assigned and is not in trial now
            TrialExpiry = null;
            // IsTrial and IsTrialAvailable are set only when a "trial" object is present;
            // otherwise they keep their earlier values, while TrialExpiry has just been cleared.
            if (jo["trial"].IsNullOrEmpty() == false) {
                IsTrial = jo["trial"]["active"].IsNullOrEmpty() == false && (bool) jo["trial"]["active"]!;
                IsTrialAvailable = jo["trial"]["available"].IsNullOrEmpty() == false && (bool) jo["trial"]["available"]!;
                if (jo["trial"]["expiry"].IsNullOrEmpty() == false) {
                    try {
                        // An expiry that cannot be read as a date is ignored and leaves
                        // TrialExpiry null, which makes DaysLeft -1 for a trial.
                        TrialExpiry = jo["trial"]["expiry"].GetDateTime();
                    }
                    catch (Exception) {
                        // meh
                    }
                }
            }

            MayUse = jo["may_use"].IsNullOrEmpty() == false && (bool) jo["may_use"]!;


            // reset it anyway, as we have new information here
            SubscriptionEnd = null;
            // Both subscription values are cleared first so that data from an earlier update
            // cannot survive a response without subscriptions.
            SubscriptionIsOpenEnd = false;
            if (jo["subscriptions"].IsNullOrEmpty() == false && jo["subscriptions"]["subscriptions"].IsNullOrEmpty() == false) {
                try {
                    foreach (JToken token in ((JArray) jo["subscriptions"]["subscriptions"]!)) {
                        try {
                            JObject subscription = (JObject) token;
                            try {
                                // A "last" value that is a date takes part in a maximum: of two
                                // dated subscriptions the later end is kept.
                                DateTime dtSub = subscription["last"].GetDateTime();
                                if (SubscriptionEnd == null || SubscriptionEnd.Value < dtSub)
                                    SubscriptionEnd = dtSub; // select the latest
                            }
                            catch (Exception) {
                                try {
                                    // A "last" value that is not a date is read as a boolean,
                                    // where false means open-ended; the loop then stops, and any
                                    // dates already collected stay in SubscriptionEnd.
                                    SubscriptionIsOpenEnd = !(bool) subscription["last"]!;
                                    if (SubscriptionIsOpenEnd) break; // let's just take the first open ended we encounter
                                }
                                catch (Exception) {
                                    // meeh
                                }
                            }
                        }
                        catch (Exception) {
                            // meh
                        }
                    }
                }
                catch (Exception) {
                    // meh
                }
            }
            
            // The install record is rebuilt only when uuid or name changed, which replaces the
            // uuid-only placeholder from the constructor once the first JSON arrives.
            if(InstallInformation == null || 
                   Uuid != InstallInformation.Uuid || 
                   Name != InstallInformation.Name)
                InstallInformation = new AppInstallInformation(Uuid, Name);
            

            // we don't know when it will happen, just assume that urls have been changed
            PropertyChanged?.Invoke(this, new(nameof(Urls)));
        }

        #endregion
        #region Configs
        /// <summary>
        /// The config endpoint for this app is built by UserStatus.FormURL; the list and
        /// single-config URLs below add "?beta=true" while the app is on the beta channel.
        /// </summary>
        private String BaseConfigsURL => UserStatus.Status.FormURL($"/configs/{Uuid}", true);

        private string ListConfigsURL() => BaseConfigsURL + ((OnBetaChannel)? "?beta=true":"");
        private string GetConfigURL(string configName) => BaseConfigsURL+"/"+configName + ((OnBetaChannel)? "?beta=true":"");

        /// <summary>
        /// Returns the configs on disk after syncing, as a map from name to version.
        /// </summary>
        public async Task<Dictionary<string, string>> SyncConfigs() {
            var configs = await GetAvailableConfigs();
            var localConfigs = ReadLocalConfigs();

            // If the server list could not be fetched, local configs are kept untouched and
            // returned as they are.
            if (configs == null) return localConfigs;
            
            // remove local configs that have been deleted or modified
            foreach (var localConfig in localConfigs) {
                // A local config is dropped when the server no longer lists it or lists a
                // different version; the version file goes too, so ReadLocalConfigs will not
                // report it.
                if (!configs.ContainsKey(localConfig.Key) || localConfig.Value != configs[localConfig.Key]) {
                    Logger.Debug("Removing local config {LocalConfig}", localConfig.Key);
                    string dir = SpecificAppConfigFolder(localConfig.Key);
                    if (Directory.Exists(dir)) Directory.Delete(dir, true);
                    string verFile = SpecificAppConfigVersionFile(localConfig.Key);
                    if (File.Exists(verFile)) File.Delete(verFile);
                    Logger.Debug("Removed local config {LocalConfig}", localConfig.Key);
                }
            }

            // donwload missing or modified
            foreach (var config in configs) {
                // localConfigs still holds the entries removed above, so a changed version differs
                // here and is downloaded again, while deleted ones are no longer in configs.
                if (!localConfigs.ContainsKey(config.Key) || config.Value != localConfigs[config.Key]) {
                    await DownloadAndInstallConfig(config.Key, config.Value);
                }
            }
            
            // Read again from disk so the result matches what was actually installed.
            return ReadLocalConfigs();
        }
        /// <summary>
        /// Exceptions from the download or the extraction reach the caller of SyncConfigs and stop
        /// the remaining downloads.
        /// </summary>
        private async Task DownloadAndInstallConfig(string name, string version) {
            using (WebClient wc = new WebClient()) {
                string configUrl = GetConfigURL(name);
                // The archive goes to a fresh temp file and is extracted from there, not from
                // memory.
                string tempDownloadPath = Path.GetTempFileName();
                Logger.Debug("Downloading Config {ConfigName} [{ConfigVersion}]", name, version);
                await wc.DownloadFileTaskAsync(configUrl, tempDownloadPath );
                Logger.Debug("Downloaded Config {ConfigName} [{ConfigVersion}]", name, version);
                string destinationFolder = SpecificAppConfigFolder(name);
                
                // you might never know, better safe than sorry:
                if (Directory.Exists(destinationFolder))
                    Directory.Delete(destinationFolder, true);
                // A file with the folder's name would block CreateDirectory, and leftover contents
                // would make the extraction fail on existing files.
                if (File.Exists(destinationFolder))
                    File.Delete(destinationFolder);

                Directory.CreateDirectory(destinationFolder);
                Logger.Debug("Extracting Config {ConfigName} [{ConfigVersion}]", name, version); 
                ZipFile.ExtractToDirectory(tempDownloadPath, destinationFolder);
                File.Delete(tempDownloadPath);
                Logger.Debug("Extracted Config {ConfigName} [{ConfigVersion}]", name, version);

                // and write the version:
                File.WriteAllText(SpecificAppConfigVersionFile(name), version);
                Logger.Debug("Wrote Config Version{ConfigName} [{ConfigVersion}]", name, version);
            }
        }
        /// <summary>
        /// The result can mean three things: a filled map, an empty map when the server refuses or
        /// lacks the list (401, 403 or 404), or null for any other failure.
        /// </summary>
        private async Task<Dictionary<string, string>?> GetAvailableConfigs() {
            // result is null if fetching fails
            var availableConfigs = new Dictionary<string, string>();
            using (WebClient wc = new WebClient()) {
                try {
                    string result = await wc.DownloadStringTaskAsync(ListConfigsURL());
                    JArray j = (JArray) JObject.Parse(result)["configs"]!;
                    foreach (JObject config in j) {
                        string configName = (string)config["name"]!;
                        // Names that would resolve outside the app's config folder are skipped, so
                        // they are never used to build paths.
                        if (!IsConfigNameWithinFolder(configName)) {
                            Logger.Warn("Ignoring Config with invalid name {ConfigName}", configName);
                            continue;
                        }
                        // A duplicate name makes Add throw, which is caught below and turns the
                        // whole result into null.
                        availableConfigs.Add(configName, (string)config["version"]!);
                    }
                }
                catch (WebException wex) {
                    Logger.Error(wex, "WebException fetching Configs");
                    switch ((wex.Response as HttpWebResponse)?.StatusCode) {
                        case HttpStatusCode.Unauthorized:
                        case HttpStatusCode.Forbidden:
                        case HttpStatusCode.NotFound:
                            // An expected condition..
                            availableConfigs = new();
                            break;
                        default:
                            //Just assume all cool:
                            availableConfigs = null;
                            break;
                    }
                }
                catch (Exception ex) {
                    Logger.Error(ex, "Exception fetching Configs");
                    availableConfigs = null;
                }
            }
            Logger.Debug("Fetched available Configs {@AvailableConfigs}", availableConfigs);
            return availableConfigs;
        }

        public Dictionary<string, string> ReadLocalConfigs() {
            var configs = new Dictionary<string, string>();
            Logger.Trace("Reading LocalConfigs");
            if (Directory.Exists(this.AppConfigFolder)) {
                // Only directories are listed, so the ".version" files next to them are never
                // taken for configs.
                foreach (string configPath in Directory.GetDirectories(this.AppConfigFolder, "*",
                             SearchOption.TopDirectoryOnly)) {
                    string configName = Path.GetFileName(configPath);
                    string verFile = SpecificAppConfigVersionFile(configName);
                    // A folder without its version file is left out, so SyncConfigs will download
                    // that config again and replace the folder.
                    if (File.Exists(verFile)) {
                        string version = File.ReadAllText(verFile);
                        configs.Add(configName, version);
                    }
                }
            }
            Logger.Debug("Read LocalConfigs {@LocalConfigs}", configs);
            return configs;
        }

        private const string ConfigVersionExtension = ".version";

        private static string LocalConfigFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Brimeto", "Configs");

        public string AppConfigFolder => Path.Combine(LocalConfigFolder, Uuid);

        public string SpecificAppConfigFolder(string configName) {
            if (!IsConfigNameWithinFolder(configName))
                throw new ArgumentException($"Invalid config name: {configName}", nameof(configName));
            return Path.Combine(this.AppConfigFolder, configName);
        }

        /// <summary>
        /// The name must be non-blank and resolve to a direct child of the app folder: "a" passes,
        /// while "../x" and "a/b" fail because their parent folder differs. An absolute path fails
        /// as well, since Path.Combine keeps it. The comparison ignores case.
        /// </summary>
        private bool IsConfigNameWithinFolder(string configName) {
            if (string.IsNullOrWhiteSpace(configName)) return false;
            string baseFolder = Path.GetFullPath(this.AppConfigFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string target = Path.GetFullPath(Path.Combine(baseFolder, configName));
            return string.Equals(Path.GetDirectoryName(target), baseFolder, StringComparison.OrdinalIgnoreCase);
        }
        public string SpecificAppConfigVersionFile(string configName) {
            // The version file sits beside the config folder, as "<name>.version" in the app
            // folder, not inside it, so deleting or extracting the folder leaves it alone.
            return SpecificAppConfigFolder(configName) + ConfigVersionExtension;
        }
        #endregion

        /// <summary>
        /// Used by members with no setter of their own, such as OnBetaChannel, to raise change
        /// events by hand.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
