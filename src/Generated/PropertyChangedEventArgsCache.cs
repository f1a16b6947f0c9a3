#pragma warning disable 1591

namespace MiviMex {
    /// <summary>
    /// GeneratedCode marks these members as the output of the named tool, which analyzers and code
    /// metrics commonly skip. DebuggerNonUserCode makes the debugger step over them when Just My
    /// Code is on.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal static class PropertyChangedEventArgsCache {
        /// <summary>
        /// Entries are in alphabetical order ignoring case: AllowSending comes before
        /// APICultureInfo, and GoBackCommand before GUIStatus. A new name belongs in its sorted
        /// place. Its string must match the property name character for character, because
        /// listeners such as WPF bindings match on the exact name, and a misspelt entry notifies
        /// nobody.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AboutBrimetoCommand = new global::System.ComponentModel.PropertyChangedEventArgs("AboutBrimetoCommand");
        /// <summary>
        /// Every type is written with global::, so name lookup starts at the root namespace. A type
        /// or namespace called System declared inside MiviMex therefore cannot capture these
        /// references.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AcceptPrivacyPolicy = new global::System.ComponentModel.PropertyChangedEventArgs("AcceptPrivacyPolicy");
        /// <summary>
        /// Action, Application, Exception, Value and Version match the names of common framework
        /// types. Inside this class a bare use of such a name resolves to the field, so code here
        /// must write the type's qualified name to reach the type.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Action = new global::System.ComponentModel.PropertyChangedEventArgs("Action");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs ActiveAppHelp = new global::System.ComponentModel.PropertyChangedEventArgs("ActiveAppHelp");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AllowSending = new global::System.ComponentModel.PropertyChangedEventArgs("AllowSending");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs APICultureInfo = new global::System.ComponentModel.PropertyChangedEventArgs("APICultureInfo");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs APILangCode = new global::System.ComponentModel.PropertyChangedEventArgs("APILangCode");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs APIXmlLanguage = new global::System.ComponentModel.PropertyChangedEventArgs("APIXmlLanguage");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppActivateTrialCommand = new global::System.ComponentModel.PropertyChangedEventArgs("AppActivateTrialCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppConfigFolder = new global::System.ComponentModel.PropertyChangedEventArgs("AppConfigFolder");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppHelpEntries = new global::System.ComponentModel.PropertyChangedEventArgs("AppHelpEntries");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppInstallUpdateCommand = new global::System.ComponentModel.PropertyChangedEventArgs("AppInstallUpdateCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppLeaseManager = new global::System.ComponentModel.PropertyChangedEventArgs("AppLeaseManager");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Application = new global::System.ComponentModel.PropertyChangedEventArgs("Application");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs ApplicationFilter = new global::System.ComponentModel.PropertyChangedEventArgs("ApplicationFilter");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs ApplicationFilterFunction = new global::System.ComponentModel.PropertyChangedEventArgs("ApplicationFilterFunction");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppNeedHelpCommand = new global::System.ComponentModel.PropertyChangedEventArgs("AppNeedHelpCommand");
        /// <summary>
        /// AppNeedsUpdate and AppNeedsUpdateCommand are separate entries. A listener that filters
        /// on PropertyName sees only the exact string passed, so raising one never refreshes
        /// bindings on the other.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppNeedsUpdate = new global::System.ComponentModel.PropertyChangedEventArgs("AppNeedsUpdate");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppNeedsUpdateCommand = new global::System.ComponentModel.PropertyChangedEventArgs("AppNeedsUpdateCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppOpenCommand = new global::System.ComponentModel.PropertyChangedEventArgs("AppOpenCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppShowSpecificHelpCommand = new global::System.ComponentModel.PropertyChangedEventArgs("AppShowSpecificHelpCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs AppToggleBetaChannelCommand = new global::System.ComponentModel.PropertyChangedEventArgs("AppToggleBetaChannelCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs BaseConfigsURL = new global::System.ComponentModel.PropertyChangedEventArgs("BaseConfigsURL");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Beta = new global::System.ComponentModel.PropertyChangedEventArgs("Beta");
        /// <summary>
        /// BundleDir and BundleDirectory are distinct names with distinct instances. A change must
        /// be raised with the entry whose string matches the property that actually changed, or the
        /// other property's bindings stay stale.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs BundleDir = new global::System.ComponentModel.PropertyChangedEventArgs("BundleDir");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs BundleDirectory = new global::System.ComponentModel.PropertyChangedEventArgs("BundleDirectory");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs CapabilityChecks = new global::System.ComponentModel.PropertyChangedEventArgs("CapabilityChecks");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Client = new global::System.ComponentModel.PropertyChangedEventArgs("Client");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Company = new global::System.ComponentModel.PropertyChangedEventArgs("Company");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs CompanyLogoUrl = new global::System.ComponentModel.PropertyChangedEventArgs("CompanyLogoUrl");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs CompanyWebCommand = new global::System.ComponentModel.PropertyChangedEventArgs("CompanyWebCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs ConsentSendData = new global::System.ComponentModel.PropertyChangedEventArgs("ConsentSendData");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs DaysLeft = new global::System.ComponentModel.PropertyChangedEventArgs("DaysLeft");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs DebugTLS = new global::System.ComponentModel.PropertyChangedEventArgs("DebugTLS");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Description = new global::System.ComponentModel.PropertyChangedEventArgs("Description");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Detail = new global::System.ComponentModel.PropertyChangedEventArgs("Detail");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Email = new global::System.ComponentModel.PropertyChangedEventArgs("Email");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs EnsurePersonCommand = new global::System.ComponentModel.PropertyChangedEventArgs("EnsurePersonCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Exception = new global::System.ComponentModel.PropertyChangedEventArgs("Exception");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs FirstClick = new global::System.ComponentModel.PropertyChangedEventArgs("FirstClick");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs FullName = new global::System.ComponentModel.PropertyChangedEventArgs("FullName");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs GenericAppHelpEntries = new global::System.ComponentModel.PropertyChangedEventArgs("GenericAppHelpEntries");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs GetTokenCommand = new global::System.ComponentModel.PropertyChangedEventArgs("GetTokenCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs GoBackCommand = new global::System.ComponentModel.PropertyChangedEventArgs("GoBackCommand");
        /// <summary>
        /// GUIStatus and GUIStatusIcon are notified independently. If one is computed from the
        /// other, both entries have to be raised for a view to update both.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs GUIStatus = new global::System.ComponentModel.PropertyChangedEventArgs("GUIStatus");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs GUIStatusIcon = new global::System.ComponentModel.PropertyChangedEventArgs("GUIStatusIcon");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs HasBeenInitialised = new global::System.ComponentModel.PropertyChangedEventArgs("HasBeenInitialised");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Icon = new global::System.ComponentModel.PropertyChangedEventArgs("Icon");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs InstalledVersion = new global::System.ComponentModel.PropertyChangedEventArgs("InstalledVersion");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs InstallerUrl = new global::System.ComponentModel.PropertyChangedEventArgs("InstallerUrl");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs InstallInformation = new global::System.ComponentModel.PropertyChangedEventArgs("InstallInformation");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsAvailable = new global::System.ComponentModel.PropertyChangedEventArgs("IsAvailable");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsBusy = new global::System.ComponentModel.PropertyChangedEventArgs("IsBusy");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsEnabled = new global::System.ComponentModel.PropertyChangedEventArgs("IsEnabled");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsException = new global::System.ComponentModel.PropertyChangedEventArgs("IsException");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsFeedback = new global::System.ComponentModel.PropertyChangedEventArgs("IsFeedback");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsFree = new global::System.ComponentModel.PropertyChangedEventArgs("IsFree");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsIndeterminate = new global::System.ComponentModel.PropertyChangedEventArgs("IsIndeterminate");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsInstalled = new global::System.ComponentModel.PropertyChangedEventArgs("IsInstalled");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsLicensed = new global::System.ComponentModel.PropertyChangedEventArgs("IsLicensed");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsTrial = new global::System.ComponentModel.PropertyChangedEventArgs("IsTrial");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsTrialAvailable = new global::System.ComponentModel.PropertyChangedEventArgs("IsTrialAvailable");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs IsVisible = new global::System.ComponentModel.PropertyChangedEventArgs("IsVisible");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs JsonApp = new global::System.ComponentModel.PropertyChangedEventArgs("JsonApp");
        /// <summary>
        /// LeaseState and LeaseString are two property names, so raising one tells nothing to
        /// listeners of the other.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs LeaseState = new global::System.ComponentModel.PropertyChangedEventArgs("LeaseState");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs LeaseString = new global::System.ComponentModel.PropertyChangedEventArgs("LeaseString");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs LicenseChecked = new global::System.ComponentModel.PropertyChangedEventArgs("LicenseChecked");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs LicenseStateLicensedToolTip = new global::System.ComponentModel.PropertyChangedEventArgs("LicenseStateLicensedToolTip");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs LicenseStateTrialToolTip = new global::System.ComponentModel.PropertyChangedEventArgs("LicenseStateTrialToolTip");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs ListingURL = new global::System.ComponentModel.PropertyChangedEventArgs("ListingURL");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs LocalExecutions = new global::System.ComponentModel.PropertyChangedEventArgs("LocalExecutions");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs LocalFilesProcessed = new global::System.ComponentModel.PropertyChangedEventArgs("LocalFilesProcessed");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs LoginURL = new global::System.ComponentModel.PropertyChangedEventArgs("LoginURL");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs LogoUrl = new global::System.ComponentModel.PropertyChangedEventArgs("LogoUrl");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MainCategory = new global::System.ComponentModel.PropertyChangedEventArgs("MainCategory");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MainProcess = new global::System.ComponentModel.PropertyChangedEventArgs("MainProcess");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MatchesFilter = new global::System.ComponentModel.PropertyChangedEventArgs("MatchesFilter");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Maximum = new global::System.ComponentModel.PropertyChangedEventArgs("Maximum");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MayBuy = new global::System.ComponentModel.PropertyChangedEventArgs("MayBuy");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MayUse = new global::System.ComponentModel.PropertyChangedEventArgs("MayUse");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MayUseEnd = new global::System.ComponentModel.PropertyChangedEventArgs("MayUseEnd");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Minimum = new global::System.ComponentModel.PropertyChangedEventArgs("Minimum");
        /// <summary>
        /// Each Mutable-prefixed name has a counterpart without the prefix, for example MutableUrls
        /// and Urls, or MutableSortedApplications and SortedApplications. The two are separate
        /// property names, so a change raised for one notifies only its own listeners.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MutableAppHelpEntries = new global::System.ComponentModel.PropertyChangedEventArgs("MutableAppHelpEntries");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MutableCapabilityChecks = new global::System.ComponentModel.PropertyChangedEventArgs("MutableCapabilityChecks");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MutableSortedApplications = new global::System.ComponentModel.PropertyChangedEventArgs("MutableSortedApplications");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs MutableUrls = new global::System.ComponentModel.PropertyChangedEventArgs("MutableUrls");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Name = new global::System.ComponentModel.PropertyChangedEventArgs("Name");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs OnBetaChannel = new global::System.ComponentModel.PropertyChangedEventArgs("OnBetaChannel");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs OpenSSOUrlCommand = new global::System.ComponentModel.PropertyChangedEventArgs("OpenSSOUrlCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Person = new global::System.ComponentModel.PropertyChangedEventArgs("Person");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Progress = new global::System.ComponentModel.PropertyChangedEventArgs("Progress");
        /// <summary>
        /// PubKey, PubKeyObject and PubKeyString each get their own instance. A change that affects
        /// all three has to raise all three entries.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs PubKey = new global::System.ComponentModel.PropertyChangedEventArgs("PubKey");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs PubKeyObject = new global::System.ComponentModel.PropertyChangedEventArgs("PubKeyObject");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs PubKeyString = new global::System.ComponentModel.PropertyChangedEventArgs("PubKeyString");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs ReadFromRegistry = new global::System.ComponentModel.PropertyChangedEventArgs("ReadFromRegistry");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs RegistryKey = new global::System.ComponentModel.PropertyChangedEventArgs("RegistryKey");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs RegistryKeyName = new global::System.ComponentModel.PropertyChangedEventArgs("RegistryKeyName");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs RelativeLeasePath = new global::System.ComponentModel.PropertyChangedEventArgs("RelativeLeasePath");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs SendReportCommand = new global::System.ComponentModel.PropertyChangedEventArgs("SendReportCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs SetEmailCommand = new global::System.ComponentModel.PropertyChangedEventArgs("SetEmailCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Settings = new global::System.ComponentModel.PropertyChangedEventArgs("Settings");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs SignInCommand = new global::System.ComponentModel.PropertyChangedEventArgs("SignInCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs SignOutCommand = new global::System.ComponentModel.PropertyChangedEventArgs("SignOutCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs SortedApplications = new global::System.ComponentModel.PropertyChangedEventArgs("SortedApplications");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs StartAppTest = new global::System.ComponentModel.PropertyChangedEventArgs("StartAppTest");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs StartTrialCommand = new global::System.ComponentModel.PropertyChangedEventArgs("StartTrialCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs State = new global::System.ComponentModel.PropertyChangedEventArgs("State");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Status = new global::System.ComponentModel.PropertyChangedEventArgs("Status");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Subprocess = new global::System.ComponentModel.PropertyChangedEventArgs("Subprocess");
        /// <summary>
        /// SubscriptionEnd and SubscriptionIsOpenEnd are notified separately, so a change that
        /// moves both needs both entries raised.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs SubscriptionEnd = new global::System.ComponentModel.PropertyChangedEventArgs("SubscriptionEnd");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs SubscriptionIsOpenEnd = new global::System.ComponentModel.PropertyChangedEventArgs("SubscriptionIsOpenEnd");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Title = new global::System.ComponentModel.PropertyChangedEventArgs("Title");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs TlsProxyDetected = new global::System.ComponentModel.PropertyChangedEventArgs("TlsProxyDetected");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Token = new global::System.ComponentModel.PropertyChangedEventArgs("Token");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs ToolTip = new global::System.ComponentModel.PropertyChangedEventArgs("ToolTip");
        /// <summary>
        /// TrialActive, TrialAvailable and TrialNotAvailable are three separate names. Raising one
        /// does not notify the others, so a change that flips more than one of them needs each
        /// entry raised.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs TrialActive = new global::System.ComponentModel.PropertyChangedEventArgs("TrialActive");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs TrialAvailable = new global::System.ComponentModel.PropertyChangedEventArgs("TrialAvailable");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs TrialExpiry = new global::System.ComponentModel.PropertyChangedEventArgs("TrialExpiry");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs TrialNotAvailable = new global::System.ComponentModel.PropertyChangedEventArgs("TrialNotAvailable");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs UninstallSilent = new global::System.ComponentModel.PropertyChangedEventArgs("UninstallSilent");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs UpdateChannelToolTip = new global::System.ComponentModel.PropertyChangedEventArgs("UpdateChannelToolTip");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Urls = new global::System.ComponentModel.PropertyChangedEventArgs("Urls");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs UserMessage = new global::System.ComponentModel.PropertyChangedEventArgs("UserMessage");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Uuid = new global::System.ComponentModel.PropertyChangedEventArgs("Uuid");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs UuidToAppCache = new global::System.ComponentModel.PropertyChangedEventArgs("UuidToAppCache");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs UuidToLeaseManagerCache = new global::System.ComponentModel.PropertyChangedEventArgs("UuidToLeaseManagerCache");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Value = new global::System.ComponentModel.PropertyChangedEventArgs("Value");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs VerifyTokenCommand = new global::System.ComponentModel.PropertyChangedEventArgs("VerifyTokenCommand");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs Version = new global::System.ComponentModel.PropertyChangedEventArgs("Version");
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs VersionBeta = new global::System.ComponentModel.PropertyChangedEventArgs("VersionBeta");
        /// <summary>
        /// WindowTitle ends the sorted list. The class holds exactly one entry per name and none
        /// with a null or empty name, which listeners such as WPF treat as meaning that every
        /// property changed.
        /// </summary>
        internal static readonly global::System.ComponentModel.PropertyChangedEventArgs WindowTitle = new global::System.ComponentModel.PropertyChangedEventArgs("WindowTitle");
    }
}
#pragma warning restore 1591


/// <summary>
/// Lives in the global namespace, outside MiviMex. Its two string constants record the weaver and
/// the add-in that processed this assembly. Because they are const, any code that references them
/// gets the literal value compiled in.
/// </summary>
class MiviMex_ProcessedByFody
{
    internal const string FodyVersion = "6.6.4.0";
    internal const string PropertyChanged = "4.1.0.0";
}
