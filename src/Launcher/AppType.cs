/*
 * Lists the kinds of application the launcher handles.
 */
namespace Brimeto.Launcher {
    internal enum AppType {
        Unknown = -1,
        /// <summary>
        /// Unknown is -1, so Windows is 0 and default(AppType) is Windows rather than Unknown.
        /// </summary>
        Windows,
        AutoCAD,
        Revit,
        ExcelTemplate,
        Civil3D,
    }
}
