/*
 * Updates installed applications by downloading each one's installer, running it, and applying
 * extra steps from the application's JSON. Update starts UpdateOne for every application whose
 * installed version differs from the latest, and these runs proceed concurrently. UpdateOne moves
 * through fetch, preprocess, install and postprocess stages and records the outcome in an
 * UpdateProcess whose result starts as UNKNOWN. Postprocessing runs only after an install that
 * exits with code 0, and NO_STATUS or COULD_NOT_DOWNLOAD outcomes get one more attempt after a
 * pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.IO;

using Newtonsoft.Json.Linq;

namespace Brimeto.AuthAPI
{
    public class GenericUpdater
    {
        /// <summary>
        /// Zero means the installer exited with code 0, negative values name the stage that failed,
        /// and UNKNOWN is the starting value meaning no outcome yet.
        /// </summary>
        public enum UpdateResult
        {
            OK = 0,
            NO_STATUS = -1,
            COULD_NOT_DOWNLOAD = -2,
            PREPROCESS_FAILED = -3,
            POSTPROCESS_FAILED = -4,
            INSTALLATION_FAILED = -5,
            INSTALLATION_EXCEPTION = -6,
            UNKNOWN = -1000
        }

        /// <summary>
        /// Installs each office_templates entry one after another, appending it straight onto the
        /// base URL with no separator added; a value that is not a JSON array makes the cast throw,
        /// which the caller reports as PREPROCESS_FAILED.
        /// </summary>
        private static async Task Preprocess(JObject jsonApp)
        {
            if (jsonApp == null)
                return;

            if (jsonApp.ContainsKey("office_templates"))
            {
                List<string> templates = ((JArray)jsonApp["office_templates"]).ToObject<List<string>>();
                foreach (var templatePartial in templates)
                {
                    var uri = string.Format("{0}{1}", UserStatus.BaseURL, templatePartial);
                    await OfficeUpdater.InstallRemoteOfficeTemplate(uri);
                }
            }
        }

        /// <summary>
        /// For three fixed ids the new version is recorded as installed even when the JSON is null;
        /// the JSON then decides whether ZwCAD commands are registered and whether Revit templates
        /// are registered from the bundle's Contents/RevitTemplates folder.
        /// </summary>
        private static void Postprocess(string uuid, JObject jsonApp, LeaseManager lm, string latest)
        {
            switch (uuid)
            {
                case "bdf8b32e-82fa-41d2-abc5-5f343ed6e0d0":
                case "a3daeb1a-e2c7-4c94-9d63-c85699d35188":
                case "e0478301-e55d-4520-995d-9f0f62e041e7":
                    lm.InstalledVersion = latest;
                    break;
            }

            if (jsonApp == null)
                return;

            if (jsonApp.ContainsKey("zwcad_plugins"))
            {
                ZwCADUpdater.RegisterZwCADCommands(jsonApp, lm.BundleDirectory);
            }

            if (jsonApp.ContainsKey("main_category") && string.Equals("revit", (string)jsonApp["main_category"], StringComparison.InvariantCultureIgnoreCase))
            {
                string revitTemplateDir = Path.Combine(lm.BundleDirectory, "Contents", "RevitTemplates");
                RevitUpdater.RegisterRevitTemplatesFromDir(revitTemplateDir);
            }
        }

        public class UpdateProcess
        {
            public string UUID { get; internal set; }
            public bool Silent { get; internal set; }

            /// <summary>
            /// Outcomes that Update retries; a new array is built on each read.
            /// </summary>
            public static UpdateResult[] StatusToRetry { get => [UpdateResult.NO_STATUS, UpdateResult.COULD_NOT_DOWNLOAD]; }
            public UpdateResult UpdateResult { get; internal set; } = UpdateResult.UNKNOWN;
            public Exception UpdateException { get; internal set; }

            public string InstallerPath { get; internal set; }
            public byte[] InstallerBytes { get; internal set; }
            public string ExecName { get; internal set; }
            /// <summary>
            /// An empty array counts the same as no download.
            /// </summary>
            public bool GotInstallerBytes { get => InstallerBytes != null && InstallerBytes.Length > 0; }
        }

        public static async Task<UpdateProcess> UpdateOne(string uuid, string name, bool silent = true)
        {
            var result = new UpdateProcess()
            {
                UUID = uuid,
                Silent = silent,
            };

            CandidateVersion latestVersion = null;
            LeaseManager lm = null;
            // Exceptions from loading the lease manager, installer bytes or latest version are
            // swallowed; the checks below turn missing data into a result.
            try
            {
                lm = UserStatus.Status.LeaseManagerFromUUID(uuid, name, false);
                var appInstaller = new ApplicationInstaller(lm);
                result.ExecName = appInstaller.ExecName;
                result.InstallerBytes = await appInstaller.GetInstallerBytes();
                latestVersion = await lm.LatestVersion();
            }
            catch { }

            if (lm?.Application == null)
                result.UpdateResult = UpdateResult.NO_STATUS;

            // When both the application and the bytes are missing, this overwrites NO_STATUS;
            // either outcome is one that Update retries.
            if (!result.GotInstallerBytes)
                result.UpdateResult = UpdateResult.COULD_NOT_DOWNLOAD;

            if (result.UpdateResult != UpdateResult.UNKNOWN)
            {
                DeleteTempInstaller();
                return result;
            }

            // The ?? binds before ?:, so a missing latest version counts as not beta and adds no
            // switch.
            var betaArgs = latestVersion?.Beta ?? false ? "/CMLbeta=yes" : "";
            var commonArgs = "/SP- /NORESTART /SUPPRESSMSGBOXES /LANG=" + UserStatus.Status.APILangCode + " " + betaArgs;

            var runArgs = silent ? commonArgs + " /VERYSILENT" : commonArgs + " /CLOSEAPPLICATIONS";

            // Preprocess

            try
            {
                await Preprocess(lm?.Application?.JsonApp);
            }
            catch (Exception ex)
            {
                result.UpdateResult = UpdateResult.PREPROCESS_FAILED;
                result.UpdateException = ex;
                DeleteTempInstaller();
                return result;
            }

            // Installation

            try
            {
                // Directories are tried in order; a null runResult means creating the folder,
                // writing the file or starting the process threw, so the file is removed and the
                // next directory tried, while any exit code ends the loop.
                foreach (var execDir in GlobalInstaller.CandidateExecDirectories)
                {
                    result.InstallerPath = Path.Combine(execDir, result.ExecName);
                    int? runResult = null;
                    try
                    {
                        if (!Directory.Exists(execDir))
                            Directory.CreateDirectory(execDir);
                        File.WriteAllBytes(result.InstallerPath, result.InstallerBytes);
                        runResult = await GlobalInstaller.RunProcessAsync(result.InstallerPath, runArgs, false);
                    }
                    catch { }

                    if (runResult == null)
                    {
                        DeleteTempInstaller();
                        result.InstallerPath = null;
                    }
                    else if (runResult == 0)
                        result.UpdateResult = UpdateResult.OK;

                    if (runResult != null)
                    {
                        DeleteTempInstaller();
                        break;
                    }
                }

                // Still UNKNOWN here after a non-zero exit code or when no directory could run the
                // installer.
                if (result.UpdateResult != UpdateResult.OK)
                    result.UpdateResult = UpdateResult.INSTALLATION_FAILED;
            }
            catch (Exception ex)
            {
                result.UpdateResult = UpdateResult.INSTALLATION_EXCEPTION;
                result.UpdateException = ex;
            }

            // Postprocess

            if (result.UpdateResult == UpdateResult.OK)
            {
                // A failure here reports POSTPROCESS_FAILED even though the installer succeeded.
                try
                {
                    Postprocess(uuid, lm?.Application?.JsonApp, lm, latestVersion?.Version);
                }
                catch (Exception ex)
                {
                    result.UpdateResult = UpdateResult.POSTPROCESS_FAILED;
                    result.UpdateException = ex;
                }
            }

            return result;

            // Reads InstallerPath when called, so it deletes whichever file was last written;
            // delete errors are ignored.
            void DeleteTempInstaller()
            {
                if (!string.IsNullOrWhiteSpace(result.InstallerPath))
                {
                    try
                    {
                        File.Delete(result.InstallerPath);
                    }
                    catch { }
                }
            }
        }

        public static async Task<List<UpdateProcess>> Update(bool silent = true)
        {
            var resultList = new List<UpdateProcess>();

            // The shared status is refreshed when it has not been initialised or was read from the
            // registry.
            if (!UserStatus.Status.HasBeenInitialised || UserStatus.Status.ReadFromRegistry)
            {
                await UserStatus.Status.Update();
            }

            var toUpdate = new Dictionary<Tuple<string, string>, Task<UpdateProcess>>();
            foreach (var app in UserStatus.Status.SortedApplications)
            {
                var uuid = app.Uuid;

                var lm = UserStatus.Status.LeaseManagerFromUUID(app.Uuid, app.Name, false);
                var installedVersion = lm.InstalledVersion;
                var latestVersion = await lm.LatestVersion();
                // Applications with no installed version are skipped, and versions are compared as
                // exact strings.
                if (installedVersion != null && latestVersion != null && installedVersion != latestVersion.Version)
                {
                    // UpdateOne starts at once, so earlier installs run while later applications
                    // are still checked; Add throws if the same id and name pair appears twice.
                    toUpdate.Add(new Tuple<string, string>(uuid, app.Name),
                                 UpdateOne(uuid, app.Name, silent));
                }
            };

            // Each application gets at most two attempts: after the first pass retry_count is 1,
            // retryable ones wait 60 seconds and rerun, and after the second pass anything still
            // retryable is added as it stands.
            int max_retries = 2;
            int retry_count = 0;
            while (toUpdate.Count > 0 && retry_count < max_retries)
            {
                // Update all at once
                await Task.WhenAll(toUpdate.Select(i => i.Value));
                resultList.AddRange(toUpdate.Select(i => i.Value.Result).Where(i => !UpdateProcess.StatusToRetry.Contains(i.UpdateResult)));

                retry_count++;
                if (retry_count >= max_retries)
                {
                    resultList.AddRange(toUpdate.Select(i => i.Value.Result).Where(i => UpdateProcess.StatusToRetry.Contains(i.UpdateResult)));
                    toUpdate.Clear();
                    break;
                }

                if (toUpdate.Any(i => UpdateProcess.StatusToRetry.Contains(i.Value.Result.UpdateResult)))
                    await Task.Delay(retry_count * 60 * 1000);

                // Only retryable entries stay, each with a fresh UpdateOne task.
                toUpdate = toUpdate.Where(i => UpdateProcess.StatusToRetry.Contains(i.Value.Result.UpdateResult))
                                   .ToDictionary(kvp => kvp.Key, kvp => UpdateOne(kvp.Key.Item1, kvp.Key.Item2, silent));
            }

            return resultList;
        }
    }
}
