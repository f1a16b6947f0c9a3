namespace Brimeto.AuthAPI.View {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ".ResX"-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Texts {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texts() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brimeto.AuthAPI.View.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die aktuelle Thread-CurrentUICulture-Eigenschaft für alle
        ///   Ressourcenfallsuchen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActivateTrial {
            get {
                return ResourceManager.GetString("ActivateTrial", resourceCulture);
            }
        }
        
        public static string AppNeedsUpdateText {
            get {
                return ResourceManager.GetString("AppNeedsUpdateText", resourceCulture);
            }
        }
        
        public static string BIMSupportURL {
            get {
                return ResourceManager.GetString("BIMSupportURL", resourceCulture);
            }
        }
        
        public static string Buy {
            get {
                return ResourceManager.GetString("Buy", resourceCulture);
            }
        }
        
        public static string CADSupportURL {
            get {
                return ResourceManager.GetString("CADSupportURL", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string ConsentSendingData {
            get {
                return ResourceManager.GetString("ConsentSendingData", resourceCulture);
            }
        }
        
        public static string ContactURL {
            get {
                return ResourceManager.GetString("ContactURL", resourceCulture);
            }
        }
        
        public static string Docs {
            get {
                return ResourceManager.GetString("Docs", resourceCulture);
            }
        }
        
        public static string DocsToolTip {
            get {
                return ResourceManager.GetString("DocsToolTip", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EmailDomainInvalid {
            get {
                return ResourceManager.GetString("EmailDomainInvalid", resourceCulture);
            }
        }
        
        public static string EmailHelp {
            get {
                return ResourceManager.GetString("EmailHelp", resourceCulture);
            }
        }
        
        public static string EmailInvalid {
            get {
                return ResourceManager.GetString("EmailInvalid", resourceCulture);
            }
        }
        
        public static string GetInTouchURL {
            get {
                return ResourceManager.GetString("GetInTouchURL", resourceCulture);
            }
        }
        
        public static string GetToken {
            get {
                return ResourceManager.GetString("GetToken", resourceCulture);
            }
        }
        
        public static string GoBack {
            get {
                return ResourceManager.GetString("GoBack", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string HowDidThisHappen {
            get {
                return ResourceManager.GetString("HowDidThisHappen", resourceCulture);
            }
        }
        
        public static string IAcceptThePrivacyPolicy {
            get {
                return ResourceManager.GetString("IAcceptThePrivacyPolicy", resourceCulture);
            }
        }
        
        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        public static string InstallToolTip {
            get {
                return ResourceManager.GetString("InstallToolTip", resourceCulture);
            }
        }
        
        public static string InvalidToken {
            get {
                return ResourceManager.GetString("InvalidToken", resourceCulture);
            }
        }
        
        public static string LicenseStateChecking {
            get {
                return ResourceManager.GetString("LicenseStateChecking", resourceCulture);
            }
        }
        
        public static string LicenseStateCheckingToolTip {
            get {
                return ResourceManager.GetString("LicenseStateCheckingToolTip", resourceCulture);
            }
        }
        
        public static string LicenseStateFreeApp {
            get {
                return ResourceManager.GetString("LicenseStateFreeApp", resourceCulture);
            }
        }
        
        public static string LicenseStateFreeAppLogIn {
            get {
                return ResourceManager.GetString("LicenseStateFreeAppLogIn", resourceCulture);
            }
        }
        
        public static string LicenseStateFreeAppToolTip {
            get {
                return ResourceManager.GetString("LicenseStateFreeAppToolTip", resourceCulture);
            }
        }
        
        public static string LicenseStateGetInTouch {
            get {
                return ResourceManager.GetString("LicenseStateGetInTouch", resourceCulture);
            }
        }
        
        public static string LicenseStateGetInTouchToolTip {
            get {
                return ResourceManager.GetString("LicenseStateGetInTouchToolTip", resourceCulture);
            }
        }
        
        public static string LicenseStateLicensed {
            get {
                return ResourceManager.GetString("LicenseStateLicensed", resourceCulture);
            }
        }
        
        public static string LicenseStateLicensedToolTip {
            get {
                return ResourceManager.GetString("LicenseStateLicensedToolTip", resourceCulture);
            }
        }
        
        public static string LicenseStateLicensedToolTipConcreteDate {
            get {
                return ResourceManager.GetString("LicenseStateLicensedToolTipConcreteDate", resourceCulture);
            }
        }
        
        public static string LicenseStateLicensedToolTipOpenEnd {
            get {
                return ResourceManager.GetString("LicenseStateLicensedToolTipOpenEnd", resourceCulture);
            }
        }
        
        public static string LicenseStateLicensedToolTipUnknownTime {
            get {
                return ResourceManager.GetString("LicenseStateLicensedToolTipUnknownTime", resourceCulture);
            }
        }
        
        public static string LicenseStateMayBuy {
            get {
                return ResourceManager.GetString("LicenseStateMayBuy", resourceCulture);
            }
        }
        
        public static string LicenseStateMayBuyToolTip {
            get {
                return ResourceManager.GetString("LicenseStateMayBuyToolTip", resourceCulture);
            }
        }
        
        public static string LicenseStateTrial {
            get {
                return ResourceManager.GetString("LicenseStateTrial", resourceCulture);
            }
        }
        
        public static string LicenseStateTrialAvailable {
            get {
                return ResourceManager.GetString("LicenseStateTrialAvailable", resourceCulture);
            }
        }
        
        public static string LicenseStateTrialAvailableToolTip {
            get {
                return ResourceManager.GetString("LicenseStateTrialAvailableToolTip", resourceCulture);
            }
        }
        
        public static string LicenseStateTrialToolTip {
            get {
                return ResourceManager.GetString("LicenseStateTrialToolTip", resourceCulture);
            }
        }
        
        public static string LicenseStateTrialToolTipExpired {
            get {
                return ResourceManager.GetString("LicenseStateTrialToolTipExpired", resourceCulture);
            }
        }
        
        public static string LicenseStateTrialToolTipToday {
            get {
                return ResourceManager.GetString("LicenseStateTrialToolTipToday", resourceCulture);
            }
        }
        
        public static string LicenseStateTrialToolTipTomorrow {
            get {
                return ResourceManager.GetString("LicenseStateTrialToolTipTomorrow", resourceCulture);
            }
        }
        
        public static string LicenseStateUnlicensed {
            get {
                return ResourceManager.GetString("LicenseStateUnlicensed", resourceCulture);
            }
        }
        
        public static string LicenseStateUnlicensedToolTip {
            get {
                return ResourceManager.GetString("LicenseStateUnlicensedToolTip", resourceCulture);
            }
        }
        
        public static string ListingBottomButton {
            get {
                return ResourceManager.GetString("ListingBottomButton", resourceCulture);
            }
        }
        
        public static string ListingBottomText1 {
            get {
                return ResourceManager.GetString("ListingBottomText1", resourceCulture);
            }
        }
        
        public static string ListingBottomText2 {
            get {
                return ResourceManager.GetString("ListingBottomText2", resourceCulture);
            }
        }
        
        public static string ListingBottomTitle {
            get {
                return ResourceManager.GetString("ListingBottomTitle", resourceCulture);
            }
        }
        
        public static string ListingTopButton {
            get {
                return ResourceManager.GetString("ListingTopButton", resourceCulture);
            }
        }
        
        public static string ListingTopText1 {
            get {
                return ResourceManager.GetString("ListingTopText1", resourceCulture);
            }
        }
        
        public static string ListingTopTitle {
            get {
                return ResourceManager.GetString("ListingTopTitle", resourceCulture);
            }
        }
        
        public static string LoggedIn {
            get {
                return ResourceManager.GetString("LoggedIn", resourceCulture);
            }
        }
        
        public static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }
        
        public static string LogInToolTip {
            get {
                return ResourceManager.GetString("LogInToolTip", resourceCulture);
            }
        }
        
        public static string LogOut {
            get {
                return ResourceManager.GetString("LogOut", resourceCulture);
            }
        }
        
        public static string LogOutToolTip {
            get {
                return ResourceManager.GetString("LogOutToolTip", resourceCulture);
            }
        }
        
        public static string LongProcess {
            get {
                return ResourceManager.GetString("LongProcess", resourceCulture);
            }
        }
        
        public static string MessageUs {
            get {
                return ResourceManager.GetString("MessageUs", resourceCulture);
            }
        }
        
        public static string NeedHelp {
            get {
                return ResourceManager.GetString("NeedHelp", resourceCulture);
            }
        }
        
        public static string NeedHelpToolTip {
            get {
                return ResourceManager.GetString("NeedHelpToolTip", resourceCulture);
            }
        }
        
        public static string OnBetaChannel {
            get {
                return ResourceManager.GetString("OnBetaChannel", resourceCulture);
            }
        }
        
        public static string OnStableChannel {
            get {
                return ResourceManager.GetString("OnStableChannel", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenToolTip {
            get {
                return ResourceManager.GetString("OpenToolTip", resourceCulture);
            }
        }
        
        public static string PleaseLogIn {
            get {
                return ResourceManager.GetString("PleaseLogIn", resourceCulture);
            }
        }
        
        public static string PrivacyUrl {
            get {
                return ResourceManager.GetString("PrivacyUrl", resourceCulture);
            }
        }
        
        public static string Reinstall {
            get {
                return ResourceManager.GetString("Reinstall", resourceCulture);
            }
        }
        
        public static string SendException {
            get {
                return ResourceManager.GetString("SendException", resourceCulture);
            }
        }
        
        public static string SendMessage {
            get {
                return ResourceManager.GetString("SendMessage", resourceCulture);
            }
        }
        
        public static string SomethingNeedsFixing {
            get {
                return ResourceManager.GetString("SomethingNeedsFixing", resourceCulture);
            }
        }
        
        public static string StartTrialForApp {
            get {
                return ResourceManager.GetString("StartTrialForApp", resourceCulture);
            }
        }
        
        public static string ThankYou {
            get {
                return ResourceManager.GetString("ThankYou", resourceCulture);
            }
        }
        
        public static string TLSProxyInfoURL {
            get {
                return ResourceManager.GetString("TLSProxyInfoURL", resourceCulture);
            }
        }
        
        public static string TLSProxyText {
            get {
                return ResourceManager.GetString("TLSProxyText", resourceCulture);
            }
        }
        
        public static string TLSProxyTitle {
            get {
                return ResourceManager.GetString("TLSProxyTitle", resourceCulture);
            }
        }
        
        public static string Token {
            get {
                return ResourceManager.GetString("Token", resourceCulture);
            }
        }
        
        public static string TokenSent {
            get {
                return ResourceManager.GetString("TokenSent", resourceCulture);
            }
        }
        
        public static string Trial {
            get {
                return ResourceManager.GetString("Trial", resourceCulture);
            }
        }
        
        public static string TrialActiveForApp {
            get {
                return ResourceManager.GetString("TrialActiveForApp", resourceCulture);
            }
        }
        
        public static string TrialAvailable {
            get {
                return ResourceManager.GetString("TrialAvailable", resourceCulture);
            }
        }
        
        public static string TrialAvailable2 {
            get {
                return ResourceManager.GetString("TrialAvailable2", resourceCulture);
            }
        }
        
        public static string TrialAvailableForApp {
            get {
                return ResourceManager.GetString("TrialAvailableForApp", resourceCulture);
            }
        }
        
        public static string TrialNotAvailableForApp {
            get {
                return ResourceManager.GetString("TrialNotAvailableForApp", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateRequired {
            get {
                return ResourceManager.GetString("UpdateRequired", resourceCulture);
            }
        }
        
        public static string UpdateToolTip {
            get {
                return ResourceManager.GetString("UpdateToolTip", resourceCulture);
            }
        }
        
        public static string UsingLicensesFrom {
            get {
                return ResourceManager.GetString("UsingLicensesFrom", resourceCulture);
            }
        }
        
        public static string ValidationFieldIsRequired {
            get {
                return ResourceManager.GetString("ValidationFieldIsRequired", resourceCulture);
            }
        }
        
        public static string VerifyEmail {
            get {
                return ResourceManager.GetString("VerifyEmail", resourceCulture);
            }
        }
        
        public static string WeWillGetInTouchSoon {
            get {
                return ResourceManager.GetString("WeWillGetInTouchSoon", resourceCulture);
            }
        }
        
        public static string WeWillReplyHere {
            get {
                return ResourceManager.GetString("WeWillReplyHere", resourceCulture);
            }
        }
        
        public static string WhereShouldWeReply {
            get {
                return ResourceManager.GetString("WhereShouldWeReply", resourceCulture);
            }
        }
        
        public static string YourMessageHere {
            get {
                return ResourceManager.GetString("YourMessageHere", resourceCulture);
            }
        }
    }
}
