/*
 * Holds the signed-in person, their company and the list of licensed applications fetched from a
 * licensing web API, and exposes them to WPF bindings through a shared instance and relay
 * commands. Update downloads the product listing, saves the raw JSON in the registry and rebuilds
 * state through UpdateFromJson; on any failure it restores state from that registry cache instead.
 * Applications and lease managers live in per-UUID caches, so the same objects survive every
 * refresh, while the sorted observable list is cleared and refilled each time. The application
 * commands find or create a dialog host in the visual tree, show the login dialog when no person
 * is set, and then resolve the application from the control's DataContext before installing,
 * opening or starting a trial. The language chosen at construction decides both the login path and
 * the listing's query language.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using MaterialDesignThemes.Wpf;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PropertyChanged;
using Brimeto.AuthAPI.View;

using System.Reflection;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using Brimeto.Utils;
using System.Runtime.InteropServices;
using Brimeto.Launcher;

namespace Brimeto.AuthAPI {

  /// <summary>
  /// The PropertyChanged weaver adds INotifyPropertyChanged and raises notifications from the
  /// property setters, which lets bindings follow IsBusy, Person and the other auto-properties.
  /// </summary>
  [AddINotifyPropertyChangedInterface]
  public class UserStatus {
    /// <summary>
    /// Recomputed on every Update and every registry read from whether the DebugTLS registry
    /// setting is non-blank.
    /// </summary>
    public bool DebugTLS { get; private set; } = false;
    /// <summary>
    /// Set when a listing download fails with a WebException wrapping an AuthenticationException,
    /// and reset to false only after a successful download.
    /// </summary>
    public bool TlsProxyDetected { get; internal set; } = false;
    /// <summary>
    /// True only while the current state comes from the registry cache rather than from a fresh
    /// download.
    /// </summary>
    public bool ReadFromRegistry { get; private set; } = false;
    /// <summary>
    /// Cleared by Clean and set again at the end of Update, whether the download succeeded or the
    /// cache was used.
    /// </summary>
    public bool HasBeenInitialised { get; private set; } = false;
    public bool IsBusy { get; private set; } = false;
    /// <summary>
    /// Null means anonymous: UpdateFromJson drops a person that has neither an email nor a name.
    /// </summary>
    public Person Person { get; protected set; } = null;
    public Company Company { get; protected set; } = null;
    
    /// <summary>
    /// Backing list that UpdateFromJson clears and refills in the server's order; it is exposed to
    /// bindings only through the read-only SortedApplications.
    /// </summary>
    private ObservableCollection<NORRALINApplication> MutableSortedApplications { get; set; } = new ObservableCollection<NORRALINApplication>();
    /// <summary>
    /// Created in the constructor as a read-only wrapper over MutableSortedApplications, so adds
    /// and clears on that list reach the bindings.
    /// </summary>
    public ReadOnlyObservableCollection<NORRALINApplication> SortedApplications { get; private set;	}

    private ApplicationFilter _ApplicationFilter;
    public ApplicationFilter ApplicationFilter {
      get { return _ApplicationFilter; }
      set
      {
        if (_ApplicationFilter == value) return;
        _ApplicationFilter = value;
        OnApplicationFilterFunctionChanged();
      }
    }

    /// <summary>
    /// Re-evaluates MatchesFilter on every listed application, so the view can hide the ones that
    /// don't match without the list being rebuilt.
    /// </summary>
    private void OnApplicationFilterFunctionChanged() {
      Predicate<object> appfilter = ApplicationFilterFunction;
      if (SortedApplications != null) {
        foreach (var a in MutableSortedApplications) { a.MatchesFilter = appfilter(a); }
      }
    }

    public Predicate<object> ApplicationFilterFunction {
      get {
        // By default any application passes; BIM and CAD narrow this to a MainCategory of exactly
        // "revit" or "autocad", compared case-sensitively.
        Predicate<object> appfilter = new Predicate<object>(o => o is NORRALINApplication);
        if (ApplicationFilter == ApplicationFilter.BIM) {
          appfilter = new Predicate<object>(o => o is NORRALINApplication norralin && norralin.MainCategory == "revit");
        }
        else if (ApplicationFilter == ApplicationFilter.CAD) {
          appfilter = new Predicate<object>(o => o is NORRALINApplication norralin && norralin.MainCategory == "autocad");
        }
        return appfilter;
      }
    }

    public string APILangCode { get; private set; } = DefaultLangCode;
    public CultureInfo APICultureInfo { get; private set; } = CultureInfo.InvariantCulture;
    /// <summary>
    /// Derived on each read from APICultureInfo, in the form WPF elements take for their Language.
    /// </summary>
    public XmlLanguage APIXmlLanguage => XmlLanguage.GetLanguage(APICultureInfo.IetfLanguageTag);
    /// <summary>
    /// Tries the current keyboard input language first, then the thread culture, and then the
    /// default. Example with ca, de, en and es supported: a German input language gives "de";
    /// French input with a Spanish culture gives "es"; if neither matches, the result is "en".
    /// </summary>
    public static string GetUserLangCode(IEnumerable<string> supportedLanguageCodes, string defaultLangCode=DefaultLangCode) {
      string lc = "";
      // Any exception here, including a null current input language, leaves lc empty, and the
      // empty string is not among the supported codes.
      try {
        lc = InputLanguageManager.Current.CurrentInputLanguage.TwoLetterISOLanguageName;
      }
      catch {
      }
      if (supportedLanguageCodes.Contains(lc)) return lc;
      lc = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
      if (supportedLanguageCodes.Contains(lc)) return lc;
      return defaultLangCode;
    }

    /// <summary>
    /// Returns to the anonymous, uninitialised state; the UUID caches are kept, so existing
    /// application and lease manager objects stay the same instances.
    /// </summary>
    private void Clean() {
      this.Person = null;
      this.Company = null;
      HasBeenInitialised = false;
      MutableSortedApplications.Clear();
    }

    private Dictionary<string, NORRALINApplication> UuidToAppCache { get; set; } = new Dictionary<string, NORRALINApplication>();
    /// <summary>
    /// Get-or-create: with create true a missing UUID is added first, so the result is never null;
    /// without create an unknown UUID gives null.
    /// </summary>
    public NORRALINApplication AppFromUUID(string uuid, bool create=false) {
      if (create && !UuidToAppCache.ContainsKey(uuid)) {
        var app = new NORRALINApplication(uuid);
        UuidToAppCache[uuid] = app;
      }
      if (UuidToAppCache.ContainsKey(uuid)) return UuidToAppCache[uuid];
      return null;
    }

    private Dictionary<string, LeaseManager> UuidToLeaseManagerCache { get; set; } = new Dictionary<string, LeaseManager>();
    /// <summary>
    /// Same pattern as AppFromUUID; name is used only when a new LeaseManager is made.
    /// </summary>
    public LeaseManager LeaseManagerFromUUID(string uuid, string name, bool create = false) {
      if (create && !UuidToLeaseManagerCache.ContainsKey(uuid)) {
        var app = new LeaseManager(uuid, name);
        UuidToLeaseManagerCache[uuid] = app;
      }
      if (UuidToLeaseManagerCache.ContainsKey(uuid)) return UuidToLeaseManagerCache[uuid];
      return null;
    }

    public LeaseManager LeaseManagerFromAssembly(string name, Assembly assembly, string pubKey = null, bool create=true) {
      var guid_attr = (GuidAttribute)(assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]);
      var version_attr = assembly.GetName().Version;
      string version = $"{version_attr.Major}.{version_attr.Minor}.{version_attr.Build}";
      return LeaseManagerFromData(name, guid_attr.Value, version, pubKey, create);
    }
    /// <summary>
    /// Links the lease manager to the application with the same UUID, then passes name, version and
    /// key to SetupCommon. Returns null when create is false and the UUID is unknown.
    /// </summary>
    public LeaseManager LeaseManagerFromData(string name, string uuid, string version, string pubKey = null, bool create=false) {
      var lm = LeaseManagerFromUUID(uuid, name, create);
      if (lm!=null) {
        // With create false, this sets Application to null when a lease manager exists but its
        // application was never cached.
        lm.Application = AppFromUUID(uuid, create);
        lm.SetupCommon(name, version, pubKey);
        return lm;
      }
      return null;
    }


    /// <summary>
    /// Registry access under "Licensing"; the AppListCache, DebugTLS and Cookie settings are read
    /// and written through it.
    /// </summary>
    internal static readonly RegistryHelper LicensingProduct = new RegistryHelper("Licensing");

    private const string DefaultLangCode = "en";

    /// <summary>
    /// The keys are the supported language codes. GetUserLangCode only returns one of them or "en",
    /// which is itself a key, so the lookup in LoginURL always finds an entry.
    /// </summary>
    private static readonly Dictionary<string, string> LangToLoginUrl = new Dictionary<string, string>() {
      { "ca", "/ca/inici_sessio/" },
      { "de", "/de/anmelden/" },
      { "en", "/en/sign_in/" },
      { "es", "/es/inicio_sesion/" }
    };
    /// <summary>
    /// Protected, so instances come only from Status or InstantiateFromRegistry. The read-only
    /// wrapper is created here, before anything that iterates the list can run.
    /// </summary>
    protected UserStatus() {
      UpdateLanguage();
      SortedApplications = new ReadOnlyObservableCollection<NORRALINApplication>(MutableSortedApplications);
      SetupCommands();
    }

    /// <summary>
    /// With fromRegistry true, the lease manager cleanup and license re-checks are skipped, so only
    /// the cached listing is applied.
    /// </summary>
    private void UpdateFromJson(JObject jo, bool fromRegistry=false) {
      Person = jo["person"].ToObject<Person>();
      // delete if it is empty (anonymous)
      if (this.Person?.Email==null && this.Person?.Name==null) this.Person = null;

      Company = jo["company"].ToObject<Company>();
      // delete if it is empty (anonymous)
      if (this.Company?.Name == null && this.Company?.Uuid == null) this.Company = null;

      MutableSortedApplications.Clear();
      // Keyed by application Name, because sorted_applications lists names; two applications with
      // the same name leave only the last one here.
      Dictionary<string, NORRALINApplication> pre_apps = new Dictionary<string, NORRALINApplication>();

      if (jo["applications"]!=null) {
        // Each entry is handled on its own; a malformed one is skipped by the empty catch without
        // stopping the rest.
        foreach (var jto in jo["applications"].Values()) {
          try {
            var jso = (JObject)jto;
            var uuid = (string)jso["uuid"];
            NORRALINApplication app = AppFromUUID(uuid, true);
            app.UpdateFromJson(jso);
            pre_apps[app.Name] = app;
            // Every listed application gets a lease manager, created if needed, that points at the
            // same cached application object.
            LeaseManager lm = LeaseManagerFromUUID(uuid, app.Name, true);
            lm.Application = app;
          }
          catch { }
        }
      }

      // Lease managers whose UUID is no longer listed have their application cleaned, and any
      // whose license was already checked re-check it against the new data.
      if (!fromRegistry) {
        foreach (LeaseManager lm in UuidToLeaseManagerCache.Values) {
          if (!pre_apps.Values.Select(a => a.Uuid).Contains(lm.Uuid)) lm.Application.Clean();
          if (lm.LicenseChecked) lm.CheckLicense();
        }
      }

      // If sorted_applications is missing or isn't a string array, the conversion throws and the
      // list stays empty; listed names that weren't parsed above are skipped.
      try {
        Predicate<object> appfilter = ApplicationFilterFunction;
        foreach (var a in ((JArray)jo["sorted_applications"]).ToObject<List<string>>()) {
          if (pre_apps.ContainsKey(a)) {
            var app = pre_apps[a];
            MutableSortedApplications.Add(app);
            app.MatchesFilter = appfilter(app);
          }
        }
      }
      catch {
      }
    }

    /// <summary>
    /// Restores state from the JSON that Update saved; a blank or unparsable cache leaves the
    /// empty, anonymous state.
    /// </summary>
    private void UpdateFromRegistry() {
      var data = LicensingProduct.GetProductSetting("AppListCache");
      if (string.IsNullOrWhiteSpace(data)) {
        Clean();
      }
      else {
        try {
          UpdateFromJson(JObject.Parse(data), true);
        }
        catch {
          Clean();
        }
      }
      DebugTLS = !string.IsNullOrWhiteSpace(LicensingProduct.GetProductSetting("DebugTLS"));
      ReadFromRegistry = true;
    }

    /// <summary>
    /// Builds an instance from the registry cache alone, without any network request.
    /// </summary>
    private static UserStatus InstantiateFromRegistry() {
      UserStatus us = new UserStatus();
      us.UpdateFromRegistry();
      return us;
    }

    /// <summary>
    /// Created empty when the type is initialised; it holds no person or applications until Update
    /// or a registry read fills it.
    /// </summary>
    public static UserStatus Status { get; private set; } = new UserStatus();

    /// <summary>
    /// IsBusy covers the whole call. State is cleared before the download, and any exception from
    /// the download, parsing or UpdateFromJson falls back to the registry cache.
    /// </summary>
    public async Task Update() {
      IsBusy = true;
      DebugTLS = !string.IsNullOrWhiteSpace(LicensingProduct.GetProductSetting("DebugTLS"));
      ReadFromRegistry = false;
      Clean();
      try {
        string contents;
        using (var wc = new WebClient()) { contents = await wc.DownloadStringTaskAsync(ListingURL); }
        TlsProxyDetected = false;
        JObject jo = JObject.Parse(contents);
        // Saved before UpdateFromJson runs, so a listing that parses but fails to apply still
        // replaces the cache, and the fallback then reads this same data.
        LicensingProduct.SetProductSetting("AppListCache", contents);
        UpdateFromJson(jo);
      }
      catch (Exception e) {
        // Only a TLS authentication failure inside a WebException marks a proxy; other errors
        // leave TlsProxyDetected unchanged.
        if (e is WebException && e.InnerException != null && e.InnerException is System.Security.Authentication.AuthenticationException) TlsProxyDetected = true;
        UpdateFromRegistry();
      }
      HasBeenInitialised = true;
      IsBusy = false;
    }

    /// <summary>
    /// Also sets the culture of the Texts resources, so localised strings follow the API language.
    /// </summary>
    public CultureInfo UpdateLanguage() {
      APILangCode = GetUserLangCode(LangToLoginUrl.Keys, DefaultLangCode);
      APICultureInfo = CultureInfo.GetCultureInfo(APILangCode);
      Brimeto.AuthAPI.View.Texts.Culture = this.APICultureInfo;
      return this.APICultureInfo;
    }
    
    /// <summary>
    /// With "en", for example, this gives BaseApiURL + "/list_products/?lang=en".
    /// </summary>
    public string ListingURL => FormURL("/list_products/?lang="+APILangCode, true);
    public string LoginURL => FormURL(LangToLoginUrl[APILangCode]);

    public static string BaseURL => "https://"+WebClient.LicensingHost;
    public static string BaseApiURL => "https://" + WebClient.LicensingHost+"/api/v0.2";

    /// <summary>
    /// Only paths starting with "/" are joined to a base; anything else, such as a full URL, comes
    /// back unchanged. Example: "/en/sign_in/" gives BaseURL + "/en/sign_in/", and with api true it
    /// gives BaseApiURL + "/en/sign_in/".
    /// </summary>
    internal string FormURL(string absolute, bool api = false) {
      if (!absolute.StartsWith("/")) return absolute;
      if (api) return string.Format("{0}{1}", BaseApiURL, absolute);
      return string.Format("{0}{1}", BaseURL, absolute);
    }

    /// <summary>
    /// Stored in the registry; the setter skips the write when the value is unchanged.
    /// SignOutCommand holds GetGlobalCookieLock while it changes this value.
    /// </summary>
    public static string Cookie {
      get {
        return LicensingProduct.GetProductSetting("Cookie");
      }
      set {
        if (value == Cookie) return;
        LicensingProduct.SetProductSetting("Cookie", value);
      }
    }

    /// <summary>
    /// Returns null for anonymous users and on any failure of the request or parsing; a response
    /// without a token field also ends in the catch.
    /// </summary>
    private async Task<string> GetUserToken() {
      if (this.Person?.Email == null) return null;
      try {
        string sso_login_url = LoginURL + "?sso=true&json=true";
        string result;
        using (var wc = new WebClient()) { result = await wc.DownloadStringTaskAsync(sso_login_url); }
        JObject jo = JObject.Parse(result);
        return jo["token"].ToString();
      }
      catch {
        return null;
      }
    }
    /// <summary>
    /// Puts the path in next, together with the email and token, on the login URL. When there is no
    /// email or token, it falls back to the plain site URL from FormURL.
    /// </summary>
    private async Task<string> FormSSOUrl(string absolute) {
      if (!absolute.StartsWith("/")) return absolute;
      string email = this.Person?.Email;
      string token = await GetUserToken();
      if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(token)) return FormURL(absolute);
      return $"{LoginURL}?next={WebUtility.UrlEncode(absolute)}&email={WebUtility.UrlEncode(email)}&token={WebUtility.UrlEncode(token)}";
    }

    /// <summary>
    /// Requests the application's "trial" URL with json=true and the person's email. Returns true
    /// when the request completes, whatever the body says, and false on any exception, including a
    /// missing "trial" key; IsBusy is reset on both paths.
    /// </summary>
    internal async Task<bool> UseTrialForApp(NORRALINApplication app) {
      IsBusy = true;
      try {
        string url = app.Urls["trial"];
        string email = this.Person?.Email;
        string full_url = FormURL(url) + "?json=true&email=" + WebUtility.UrlEncode(email);
        using (var wc = new WebClient()) { var result = await wc.DownloadStringTaskAsync(full_url); }
        IsBusy = false;
        return true;
      }
      catch {
        IsBusy = false;
        return false;
      }
    }

    /// <summary>
    /// A named system mutex serialises cookie writes across processes. It waits up to 2 seconds and
    /// returns null on timeout. An abandoned mutex still counts as acquired, so it is returned
    /// owned, and the caller must release and dispose it.
    /// </summary>
    public static Mutex GetGlobalCookieLock() {
      Mutex mutex = new Mutex(false, "NORRALINAuthAPI_10a1823164e8");
      try {
        if (!mutex.WaitOne(2000)) {
          mutex.Dispose();
          return null;
        }
      }
      catch (AbandonedMutexException) {}
      return mutex;
    }

    /// <summary>
    /// obj must be a string or null, since the cast throws otherwise. Relative paths become SSO
    /// URLs, and the result opens in the default browser only if it is an absolute http or https
    /// URI; anything else is dropped silently.
    /// </summary>
    public async Task OpenUrl(object obj) {
      if (obj == null) return;
      string url = (string)obj;
      if (url.StartsWith("/")) url = await FormSSOUrl(url);
      if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) return;
      ProcessStartInfo processInfo = new ProcessStartInfo(url);
      processInfo.UseShellExecute = true;
      System.Diagnostics.Process.Start(processInfo);
    }

    /// <summary>
    /// Depth-first: yields the element, then its children up to max_depth levels. A tagged
    /// element's children are visited with depth 0, so only they are yielded, not their
    /// descendants. For example, a tagged container two levels below the start yields its direct
    /// children but no grandchildren.
    /// </summary>
    private IEnumerable<DependencyObject> WalkDownElement(DependencyObject current, string tag, int max_depth) {
      yield return current;
      if (max_depth > 0) {
        int depth = max_depth - 1;
        int child_count = VisualTreeHelper.GetChildrenCount(current);
        bool tag_match = TagMatches(current, tag);
        for (int i = 0; i < child_count; i++) foreach (DependencyObject el in WalkDownElement(VisualTreeHelper.GetChild(current, i), tag, tag_match ? 0 : depth)) yield return el;
      }
    }

    private bool TagMatches(DependencyObject current, string tag) {
      FrameworkElement fe = current as FrameworkElement;
      return fe != null && fe.Tag != null && fe.Tag.ToString() == tag;
    }
    /// <summary>
    /// Yields the start element and then each visual or logical parent, stopping after the first
    /// one that is a Window or carries the tag, or at the root. It then walks down from that top
    /// element.
    /// </summary>
    private IEnumerable<DependencyObject> WalkUpDownElement(DependencyObject current, string tag, int max_depth) {
      bool IsTop() => current is Window || TagMatches(current, tag);
      DependencyObject next = current;
      while (next != null && !IsTop()) {
        current = next;
        yield return current;
        next = VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current);
      }
      foreach (DependencyObject el in WalkDownElement(current, tag, max_depth)) yield return el;
    }
    /// <summary>
    /// The tree must be read on the element's dispatcher, so calls from other threads are re-run
    /// there synchronously. An existing DialogHost found around the element is preferred; otherwise
    /// a new one is added to a panel tagged "BrimetoContainer". Returns null when neither is found
    /// or obj isn't a DependencyObject.
    /// </summary>
    public NORRALINDialogHost GetDialogHost(object obj) {
      var o = obj as DependencyObject;
      if (o != null) {
        if (!o.Dispatcher.CheckAccess()) {
          return o.Dispatcher.Invoke(() => { return this.GetDialogHost(obj); });
        }
        var resultEnum = WalkUpDownElement(o, "BrimetoContainer", 10)
          .Where(el => el is DialogHost || TagMatches(el, "BrimetoContainer"));
        var result = resultEnum.FirstOrDefault(d => d is DialogHost) as DialogHost;
        if (result != null) return new NORRALINDialogHost() { DialogHost = result };
        var container = resultEnum.FirstOrDefault(d => TagMatches(d, "BrimetoContainer")) as Panel;
        if (container != null) {
          // Z-index 99 keeps the new host above its sibling elements in the panel.
          DialogHost dh = new DialogHost() { CloseOnClickAway = true};
          container.Children.Add(dh);
          Panel.SetZIndex(dh, 99);
          return new NORRALINDialogHost() { DialogHost = dh };
        }
      }
      return null;
    }
    /// <summary>
    /// When nobody is signed in, shows the login dialog first. If a person is then set, the
    /// application comes from the DataContext itself, else from the first LeaseManager property
    /// that has one, else from the first non-null NORRALINApplication property. The dialog host is
    /// returned even when no application is found.
    /// </summary>
    private async Task<Tuple<NORRALINDialogHost, NORRALINApplication>> RequireLoginGetNORRALINApplication(object o) {
      object dc = (o as Control)?.DataContext;
      NORRALINDialogHost dh = this.GetDialogHost(o);
      if (Person == null) {
        // Awaiting the dialog means Person is checked again only after the login flow has closed.
        if (dh != null && !dh.IsOpen) await dh.ShowDialog(new LoginFlowDialog());
      }
      if (Person != null && dc != null) {
        if (!(dc is NORRALINApplication)) {
          foreach (PropertyInfo pi in dc.GetType().GetProperties().Where(p=>p.PropertyType == typeof(LeaseManager))) {
            NORRALINApplication ca = ((LeaseManager)pi.GetValue(dc))?.Application;
            if (ca != null) {
              dc = ca;
              break;
            }
          }
          if (!(dc is NORRALINApplication)) {
            foreach (PropertyInfo pi in dc.GetType().GetProperties().Where(p => p.PropertyType == typeof(NORRALINApplication))) {
              NORRALINApplication ca = (NORRALINApplication)pi.GetValue(dc);
              if (ca != null) {
                dc = ca;
                break;
              }
            }
          }
        }
        NORRALINApplication app = dc as NORRALINApplication;
        if (app != null) return new Tuple<NORRALINDialogHost, NORRALINApplication>(dh, app);
      }
      return new Tuple<NORRALINDialogHost, NORRALINApplication>(dh, null);
    }

    public ICommand AboutBrimetoCommand { get; private set; }
    public ICommand CompanyWebCommand { get; private set; }
    public ICommand EnsurePersonCommand { get; private set; }
    public ICommand SignInCommand { get; private set; }
    public ICommand SignOutCommand { get; private set; }
    public ICommand OpenSSOUrlCommand { get; private set; }

    public ICommand AppOpenCommand { get; private set; }
    public ICommand AppInstallUpdateCommand { get; private set; }
    public ICommand AppToggleBetaChannelCommand { get; private set; }
    public ICommand AppNeedHelpCommand { get; private set; }
    public ICommand AppNeedsUpdateCommand { get; private set; }
    public ICommand AppShowSpecificHelpCommand { get; private set; }
    public ICommand AppActivateTrialCommand { get; private set; }

    private void SetupCommands() {
      this.AboutBrimetoCommand = new SimpleRelayCommand(async o => { await this.OpenUrl(@"/"); });
      this.CompanyWebCommand = new SimpleRelayCommand(async o => { if (Company?.web != null)  await this.OpenUrl(Company.web); });
      this.SignInCommand = new SimpleRelayCommand(async o => { NORRALINDialogHost dh = this.GetDialogHost(o); if (dh != null && !dh.IsOpen) await dh.ShowDialog(new LoginFlowDialog()); });
      // The cookie is cleared only if the cross-process lock was acquired within its timeout, but
      // Update runs either way and reloads the listing.
      this.SignOutCommand = new SimpleRelayCommand(async o => { using (var cookieLock = GetGlobalCookieLock()) if (cookieLock != null) try { Cookie = null; } finally { cookieLock.ReleaseMutex(); } await this.Update(); });
      this.OpenSSOUrlCommand = new SimpleRelayCommand(async url => { await this.OpenUrl(url); });

      this.AppShowSpecificHelpCommand = new SimpleRelayCommand(o => {
        if (o is AppHelpEntry entry && entry.Action!=null) {
          entry.Action();
        }
      });

      this.AppInstallUpdateCommand = new SimpleRelayCommand(async o => {
        var res = await this.RequireLoginGetNORRALINApplication(o);
        NORRALINDialogHost dh = res.Item1;
        NORRALINApplication app = res.Item2;
        if (app!=null) {
          await this.DoInstallUpdateApp(app, false);
        }
      });

      this.AppToggleBetaChannelCommand = new SimpleRelayCommand(async o => {
        var res = await this.RequireLoginGetNORRALINApplication(o);
        NORRALINDialogHost dh = res.Item1;
        NORRALINApplication app = res.Item2;
        if (app != null) {
          // Installs through the beta channel only when the beta version differs from the
          // installed one; otherwise the command does nothing.
          if (app.Version != app.VersionBeta) await this.DoInstallUpdateApp(app, true);
        }
      });


      this.AppOpenCommand = new SimpleRelayCommand(async o => {
        var res = await this.RequireLoginGetNORRALINApplication(o);
        NORRALINDialogHost dh = res.Item1;
        NORRALINApplication app = res.Item2;
        if (app != null)  {
          this.DoOpenApp(app);
        }
      });

      this.AppActivateTrialCommand = new SimpleRelayCommand(async o => {
        var res = await this.RequireLoginGetNORRALINApplication(o);
        NORRALINDialogHost dh = res.Item1;
        NORRALINApplication app = res.Item2;
        if (app != null) {
          // The shared trial model gets the application before the dialog opens.
          Brimeto.AuthAPI.View.TrialFlowModel.Model.Application = app;
          if (dh != null && !dh.IsOpen) await dh.ShowDialog(new TrialFlowDialog());
        }
      });

      this.EnsurePersonCommand = new SimpleRelayCommand(async o => {
        if (this.Person == null) {
          NORRALINDialogHost dh = this.GetDialogHost(o);
          if (dh != null && !dh.IsOpen) await dh.ShowDialog(new LoginFlowDialog());
        }
      });

      this.AppNeedHelpCommand = new SimpleRelayCommand(async o => {
        // The parameter may be a LeaseManager or an application. The BIM support URL is used
        // unless MainCategory is "autocad" in any letter case.
        string url = Brimeto.AuthAPI.View.Texts.BIMSupportURL;
        NORRALINApplication app = null;
        if (o is LeaseManager lmo) app = lmo.Application;
        if (o is NORRALINApplication cmlo) app = cmlo;
        if (app != null) {
          if (!string.IsNullOrWhiteSpace(app?.MainCategory) && app.MainCategory.ToLowerInvariant() == "autocad") url = Brimeto.AuthAPI.View.Texts.CADSupportURL;
        }
        await OpenUrl(url);
      });

      this.AppNeedsUpdateCommand = new SimpleRelayCommand(async o => {
        // Unlike the other application commands, this needs the control's DataContext to be a
        // LeaseManager itself.
        object v = (o as Control)?.DataContext;
        LeaseManager lm = v as LeaseManager;
        if (lm!=null && lm.Application != null) {
          await this.AppNeedsUpdate(o, lm.Application);
        }
      });

    }

    /// <summary>
    /// Any exception from showing the dialog is swallowed.
    /// </summary>
    public async Task AppNeedsUpdate(object o, NORRALINApplication app) {
      if (app != null) {
        NORRALINDialogHost dh = this.GetDialogHost(o);
        try {
          if (dh != null && !dh.IsOpen) await dh.ShowDialog(new AppIsOutdatedDialog() { DataContext = app });
        }
        catch { }
      }
    }

    /// <summary>
    /// An application name without a launcher makes this do nothing.
    /// </summary>
    public void DoOpenApp(NORRALINApplication app) {
      AbstractAppLauncher launcher = AbstractAppLauncher.GetAppLauncher(app.Name);
      if (launcher == null) return;

      launcher.Start();

    }
    /// <summary>
    /// The install information is reloaded whatever the result. If installation failed after the
    /// installer was downloaded, the user is offered to save it.
    /// </summary>
    public async Task DoInstallUpdateApp(NORRALINApplication app, bool silent) {
      IsBusy = true;
      GenericUpdater.UpdateProcess result = await GenericUpdater.UpdateOne(app.Uuid, app.Name, silent);
      app.InstallInformation?.Reload();
      if (result.GotInstallerBytes && result.UpdateResult == GenericUpdater.UpdateResult.INSTALLATION_FAILED) {
        SaveInstaller(result);
      }
      IsBusy = false;
    }
    /// <summary>
    /// Failed installers with downloaded bytes are written to the desktop under their exec name
    /// without asking; write errors are ignored.
    /// </summary>
    public async Task DoUpdateAllApps(bool silent) {
      IsBusy = true;
      List<GenericUpdater.UpdateProcess> result = await GenericUpdater.Update(silent);
      foreach (GenericUpdater.UpdateProcess r in result.Where(i=>i.GotInstallerBytes && i.UpdateResult == GenericUpdater.UpdateResult.INSTALLATION_FAILED)) {
        try {
          string save_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), r.ExecName);
          File.WriteAllBytes(save_path, r.InstallerBytes);
        }
        catch {
        }
      }
      IsBusy = false;
    }

    /// <summary>
    /// Cancelling the dialog does nothing; after the write, Explorer opens with the saved file
    /// selected, and errors from writing or launching are ignored.
    /// </summary>
    public void SaveInstaller(GenericUpdater.UpdateProcess result) {
      // Configure save file dialog box
      SaveFileDialog dlg = new SaveFileDialog();
      dlg.Filter = "exe files (*.exe)|*.exe";
      dlg.FileName = result.ExecName;
      dlg.OverwritePrompt = true;
      dlg.RestoreDirectory = true;
      // Show save file dialog box
      bool? dlg_result = dlg.ShowDialog();
      if (dlg_result == true) {
        // Save document
        try {
          using (Stream stream = dlg.OpenFile()) {
            stream.Write(result.InstallerBytes, 0, result.InstallerBytes.Length);
            stream.Flush();
          }
          // select downloaded file in the file explorer
          System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("explorer.exe", "/select,\""+Path.GetFullPath(dlg.FileName)+"\"") { UseShellExecute = false };
          Process.Start(psi);
        }
        catch {
        }
      }
    }
    /// <summary>
    /// Posts only the email, without a token, to the login URL and returns the parsed JSON or null;
    /// it does not refresh state.
    /// </summary>
    public Task<JObject> RequestToken(string email) {
      var data = new NameValueCollection();
      data["email"] = email;
      data["json"] = "true";
      return AttemptLogin(data);
    }

    /// <summary>
    /// Any non-null JSON response, whatever its content, triggers Update so the new session's
    /// listing is loaded.
    /// </summary>
    public async Task<JObject> AttemptLogin(string email, string token) {
      var data = new NameValueCollection();
      data["email"] = email;
      data["token"] = token;
      data["json"] = "true";
      var result = await AttemptLogin(data);
      if (result!=null) await Update();
      return result;
    }

    /// <summary>
    /// Posts the form to LoginURL and parses the UTF-8 body. A TLS authentication failure shows the
    /// proxy notice, and every failure returns null.
    /// </summary>
    private async Task<JObject> AttemptLogin(NameValueCollection data) {
      using (var wc = new WebClient()) {
        try {
          byte[] res = await wc.UploadValuesTaskAsync(LoginURL, "POST", data);
          return JObject.Parse(Encoding.UTF8.GetString(res));
        }
        catch (WebException e) {
          if (e.InnerException != null && e.InnerException is System.Security.Authentication.AuthenticationException) {
            NotifyTLSProxy(true);
          }
        }
        catch { }
      }
      return null;
    }

    /// <summary>
    /// MessageBox.Show is modal, so the information page opens in the browser only after the user
    /// dismisses the warning; with false nothing happens.
    /// </summary>
    public void NotifyTLSProxy(bool visible) {
      if (visible) {
        MessageBox.Show(Brimeto.AuthAPI.View.Texts.TLSProxyText, Brimeto.AuthAPI.View.Texts.TLSProxyTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
        ProcessStartInfo psi = new ProcessStartInfo(Brimeto.AuthAPI.View.Texts.TLSProxyInfoURL);
        psi.UseShellExecute = true;
        Process.Start(psi);
      }
    }

  }
}
