/*
 * Adds project templates to the template list in each Revit version's Revit.ini under the roaming
 * application data folder. Each subfolder name is taken as a Revit version, and each .rte file's
 * display name comes from a sibling .name file or else the file name. A .bak copy of the ini is
 * taken first and copied back if the loop throws or the ini ends up missing or empty.
 */
#pragma warning disable 0436
using Brimeto.Utils;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Collections.Generic;
namespace Brimeto.AuthAPI {
	internal class RevitUpdater {
		static string linePrefix = "DefaultTemplate=";
		/// <summary>
		/// A subfolder named 2024, for example, targets Autodesk Revit 2024\Revit.ini; a failure
		/// for one version does not stop the others.
		/// </summary>
		internal static void RegisterRevitTemplatesFromDir(string revitTemplatesDir) {
			if (!Directory.Exists(revitTemplatesDir)) return;
			foreach(var dir in Directory.EnumerateDirectories(revitTemplatesDir, "*", SearchOption.TopDirectoryOnly)) {
				var revitVersion = Path.GetFileName(dir);
				try {
					RegisterRevitTemplatesFromDir(revitVersion, dir);
				} catch {}
			}
		}
		internal static void RegisterRevitTemplatesFromDir(string revitVersion, string templateDir) {
			string ini_file = GetRevitIniFilePath(revitVersion);
			string ini_bak = ini_file+".bak";
			templateDir = Path.GetFullPath(templateDir);
			// An existing but empty ini is left alone.
			if (Directory.Exists(templateDir) && (!File.Exists(ini_file) || new FileInfo(ini_file).Length!=0)) {
				bool do_restore = false;
				try {
					File.Copy(ini_file, ini_bak, true);
					foreach(var template_file in Directory.EnumerateFiles(templateDir, "*.rte", SearchOption.TopDirectoryOnly)) {
						var template_descr_file = Path.ChangeExtension(template_file, ".name");
						string template_name = null;
						if (File.Exists(template_descr_file))
							template_name = File.ReadAllText(template_descr_file).Trim();
						if (string.IsNullOrWhiteSpace(template_name))
							template_name = Path.GetFileNameWithoutExtension(template_file);
						RegisterRevitTemplate(revitVersion, template_name, template_file);
					}
				} catch {
					do_restore = true;
				}
				do_restore = do_restore || !File.Exists(ini_file) || new FileInfo(ini_file).Length<=0;
				// An empty backup never replaces the ini.
				if (do_restore && File.Exists(ini_bak) && new FileInfo(ini_bak).Length > 0) {
					File.Copy(ini_bak, ini_file, true);
				}
			}
		}

		static void RegisterRevitTemplate(string revitVersion, string templateName, string templateFile) {
			var file = GetRevitIniFilePath(revitVersion);
			if (!File.Exists(file)) return;
			try {
				using (var output = new StringWriter()) {
					// Read and written as UTF-16; only lines with the prefix change, so an ini
					// lacking that line gets nothing added.
					foreach(var line in File.ReadAllLines(file, System.Text.Encoding.Unicode)) {
						var rline = line;
						if (line.StartsWith(linePrefix)) {
							// A=c:\a.rte, B=c:\b.rte gives (A, c:\a.rte) and (B, c:\b.rte); an
							// entry with no = uses its text as both name and path.
							var tpls_list = line.Split(new char[] {'='},2)[1]
												.Split(new char[] {','})
												.Where(t=>!string.IsNullOrWhiteSpace(t))
												.Select(t=>t.Split(new char[] {'='},2))
												.Select(t=>new Tuple<string,string>(t[0].Trim(), t.Count() > 1 ? t[1].Trim() : t[0].Trim()))
												.ToList();
							bool add = true;
							// Matching by file name without extension means a same-named template
							// from another folder is replaced; an identical name and path leaves
							// the line untouched, otherwise the new pair goes first.
							var existing_tpl = tpls_list.FirstOrDefault(t=>Path.GetFileNameWithoutExtension(t.Item2)==Path.GetFileNameWithoutExtension(templateFile));
							if (existing_tpl!=null) {
								if (existing_tpl.Item1==templateName && existing_tpl.Item2==templateFile) 
									add = false;
								else
									tpls_list.Remove(existing_tpl);
							}
							if (add) {
								tpls_list.Insert(0, new Tuple<string,string>(templateName, templateFile));
								rline = linePrefix + string.Join(", ", tpls_list.Select(t=>t.Item1+"="+t.Item2));
							}
						}
						output.WriteLine(rline);
					}
					File.WriteAllText(file, output.ToString(), System.Text.Encoding.Unicode);
				}
			} catch {}
		}
		static string GetRevitAppDataPath(string version_number) {
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "Revit", "Autodesk Revit " + version_number);
		}

		static string GetRevitIniFilePath(string version_number) {
			string filename = "Revit.ini";
			string appdata_dir = GetRevitAppDataPath(version_number);
			return Path.Combine(appdata_dir, filename);
		}
	}
}
