/*
 * Finds, launches and registers a shared updater program. GetGlobalInstaller picks what to launch:
 * a per-user application-reference shortcut (written if absent), then a Start menu shortcut, then
 * a downloaded executable. ExecuteGlobalInstaller runs that target and waits for it to exit.
 * SetupStartupUpdateTask finds the installed updater through its ClickOnce uninstall entry and its
 * manifest, then registers a logon task that runs it with "--background". If the updater cannot be
 * found, EnsureStartupTask runs the installer and tries once more.
 */
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;

namespace Brimeto.AuthAPI
{
    public class GlobalInstaller
    {
		const string InstallerDisplayName = "Brimeto Updater";
		const string InstallerFileName = "BrimetoUpdater";
		const string UpdateTaskName = @"\Camilion\Update";
		const string UpdateTaskDescription = "Scheduled Update Task";

		internal static string ExecDirectory => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
		/// <summary>
		/// Builds a new list on each access: the profile folder, a folder under local application
		/// data, and the desktop.
		/// </summary>
		internal static List<string> CandidateExecDirectories => new List<string> { 
			ExecDirectory, 
			System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Brimeto"),
			Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)
		};
        static string InstallerExeTmp => Path.Combine(ExecDirectory, "Brimeto_Updater.exe");

		public static async Task<int> ExecuteGlobalInstaller(string arguments = "")
		{
			string path = await GetGlobalInstaller();
			int res = await RunProcessAsync(path, arguments, true);
			// Only the temporary download is deleted; shortcut targets stay in place. Deletion
			// failures are ignored.
			if(path == InstallerExeTmp)
			{
				try {
					File.Delete(path);
				} catch { }
			}
			return res;
		}

		public static async Task<String> GetGlobalInstaller()
		{

			string path = null;
			if (!File.Exists(ShortcutLocation))
			{
				SetShortcut();
			}
			// SetShortcut has just tried to write this file, so the fallbacks below apply only
			// when that write failed.
			if (path == null && File.Exists(ShortcutLocation)) { path = ShortcutLocation; }
			if (path == null && File.Exists(GetInstallerPath())) { path = GetInstallerPath(); }
			if (path == null)
			{
				//Give if a try and DL
				using (var wc = new System.Net.WebClient())
				{
					// Any download failure propagates to the caller.
					await wc.DownloadFileTaskAsync(GetInstallerUrl(), InstallerExeTmp);
				}
				path = InstallerExeTmp;
			}
			return path;
		}

		public static string ShortcutLocation
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Brimeto", "Brimeto Updater.appref-ms");
			}
		}

		public static void SetShortcut()
		{
			try
			{
				string dirname = Path.GetDirectoryName(ShortcutLocation);
				if (!Directory.Exists(dirname)) Directory.CreateDirectory(dirname);
				File.WriteAllText(ShortcutLocation, "https://apps.brimeto.example/bin/desktop/installer/BrimetoUpdater.application#BrimetoUpdater.application, Culture=en, PublicKeyToken=2cb1a609fdbeb79b, processorArchitecture=msil", Encoding.Unicode);
			}
			catch { }
		}

		public static string GetInstallerPath()
		{
			if (File.Exists(ShortcutLocation)) return ShortcutLocation;
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "Brimeto Consulting & Development, S.L", "Brimeto Updater.appref-ms");
		}

		public static string GetInstallerUrl()
		{
			return UserStatus.Status.FormURL("/static/installer.exe", false);
		}

		public static Task<int> RunProcessAsync(string fileName, string arguments, bool shellOut = true)
		{
			var tcs = new TaskCompletionSource<int>();

			// UseShellExecute lets the shell open targets that are not executables, such as the
			// .appref-ms shortcut, through their file association.
			var process = new Process
			{
				StartInfo = { FileName = fileName, Arguments = arguments, UseShellExecute= shellOut, ErrorDialog = shellOut },
				EnableRaisingEvents = true
			};

			// Exited only fires because EnableRaisingEvents is set. The handler completes the task
			// with the exit code and disposes the process, so the caller never holds the Process
			// object.
			process.Exited += (sender, args) =>
			{
				tcs.SetResult(process.ExitCode);
				process.Dispose();
			};

			process.Start();

			return tcs.Task;
		}

		/// <summary>
		/// Returns the first uninstall subkey under the current user whose DisplayName equals
		/// displayName exactly. The caller owns the returned key and must dispose it; each subkey
		/// that does not match is closed here.
		/// </summary>
		public static RegistryKey ClickOnceRegistryKey(string displayName, bool writeable = true)
		{
			using RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall");
			string[] packages = key.GetSubKeyNames();
			for (int i = 0; i < packages.Length; i++)
			{
				RegistryKey layerKey = key.OpenSubKey(packages[i], writeable);
				object dispName = layerKey.GetValue("DisplayName");
				if (dispName != null && dispName.ToString() == displayName)
				{
					return layerKey;
				}
				layerKey.Close();
			}
			return null;
		}

		public static string FindBrimetoUpdaterExeDirectory()
		{
			return FindClickOnceAppDirectory(InstallerFileName, ".exe", "cam*", InstallerDisplayName);
		}

		public static string FindClickOnceAppDirectory(string fileBaseName, string fileExtension, string dirWildcard, string registryDisplayName)
		{
			using(var regKey = ClickOnceRegistryKey(registryDisplayName, false))
			{
				if (regKey == null) return null;

				var version = (regKey.GetValue("DisplayVersion", null)) as string;
				if (string.IsNullOrWhiteSpace(version)) return null;

				string globalAppsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Apps", "2.0");

				if (!Directory.Exists(globalAppsDir)) return null;

				// Example: fileBaseName "X" gives the markers assemblyIdentity name="X",
				// name="X.exe" and name="X.dll".
				string[] lineMarkers = new string[] { "", ".exe", ".dll"}.Select(xt => "assemblyIdentity name=\""+fileBaseName + xt+"\"").ToArray();
				string versionMarker = "version=\"" + version + "\"";
				foreach (string dir in Directory.GetDirectories(globalAppsDir, dirWildcard, SearchOption.AllDirectories))
				{
					var execFile = Path.Combine(dir, fileBaseName + fileExtension);
					// Uses the first file that exists among X.manifest, X.exe.manifest and
					// X.dll.manifest.
					var manifestFile = new string[] { "", ".exe", ".dll" }.Select(xt => Path.Combine(dir, fileBaseName + xt + ".manifest")).FirstOrDefault(mf => File.Exists(mf));
					if (File.Exists(execFile) && !string.IsNullOrWhiteSpace(manifestFile) && File.Exists(manifestFile))
					{
						try
						{
							string line = File.ReadAllText(manifestFile).Split('<').Where(l => lineMarkers.Any(lm => l.Contains(lm)) && l.Contains(versionMarker)).FirstOrDefault();
							if (!string.IsNullOrWhiteSpace(line))
							{
								return dir;
							}
						}catch { }
					}
				}	
			}
			return null;
		}

		static void CleanupOldStartup()
		{
			using (RegistryKey hkcu = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
			{
				RegistryKey key = hkcu.OpenSubKey("Software");
				// Walks down to Software\Microsoft\Windows\CurrentVersion, closing each parent key
				// once its child is open.
				foreach (string k in new string[] { "Microsoft", "Windows", "CurrentVersion" })
				{
					var oldSub = key.OpenSubKey(k);
					key.Close();
					key = oldSub;
				}
					
				using RegistryKey run = key.OpenSubKey("Run", true);
				key.Close();

				if (run.GetValueNames().Contains(InstallerDisplayName))
				{
					try
					{
						run.DeleteValue(InstallerDisplayName);
					}
					catch { }
				}
			}
		}

		/// <summary>
		/// After one successful registration, later calls in the same process return true without
		/// touching the registry or Task Scheduler again.
		/// </summary>
		static bool UpdatedStartupTask { get; set; } = false;

		public static bool SetupStartupUpdateTask()
		{
			if (UpdatedStartupTask) return true;
			CleanupOldStartup();
			using TaskService ts = new TaskService();

			var assembly = Assembly.GetExecutingAssembly();
			var att = (System.Reflection.AssemblyCompanyAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(System.Reflection.AssemblyCompanyAttribute));
			var user = WindowsIdentity.GetCurrent().Name;
			// The trigger fires three seconds after the current user logs on.
			var startupTrigger = new LogonTrigger { UserId = user, Enabled = true, Delay = new TimeSpan(0, 0, 3) };

			var globalInstallDir = FindBrimetoUpdaterExeDirectory();
			// Returns false before any task is created when the updater cannot be found. The old
			// Run entry has already been removed by this point.
			if (string.IsNullOrWhiteSpace(globalInstallDir)) return false;
			string execFile = Path.Combine(globalInstallDir, "BrimetoUpdater.exe");
			var globalInstallLogonAction = new ExecAction(execFile, "--background", null);

			TaskDefinition td = ts.NewTask();
			using Microsoft.Win32.TaskScheduler.Task oldTask = ts.GetTask(UpdateTaskName);
			// An existing task keeps its other settings, but its triggers and actions are cleared
			// below, so it ends with exactly one logon trigger and one action.
			if (oldTask != null)
				td = oldTask.Definition;

			td.RegistrationInfo.Author = att.Company;
			td.RegistrationInfo.Description = UpdateTaskDescription;
			td.Triggers.Clear();
			td.Triggers.Add(startupTrigger);
			td.Actions.Clear();
			td.Actions.Add(globalInstallLogonAction);

			// These settings stop the task from being blocked or ended on battery power or when
			// idle ends.
			td.Settings.DisallowStartIfOnBatteries = false;
			td.Settings.StopIfGoingOnBatteries = false;
			td.Settings.IdleSettings.StopOnIdleEnd = false;

			ts.RootFolder.RegisterTaskDefinition(UpdateTaskName, td);
			UpdatedStartupTask = true;

			return true;
		}

		public static async System.Threading.Tasks.Task EnsureStartupTask(bool retry = true, bool restart = true)
		{
			if (!SetupStartupUpdateTask())
			{
				if (restart)
				{
					await ExecuteGlobalInstaller("");
				}
				if (retry)
				{
					// The retry passes false for both flags, so the method recurses at most once
					// and runs the installer at most once per call.
					await EnsureStartupTask(false, false);
				}
			}
		}
	}
}
