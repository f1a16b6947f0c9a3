/*
 * Gathers static helpers for a Revit add-in: path lookup for bundle resources, Revit.ini and the
 * cloud collaboration cache; UI culture selection; colour, string and vector comparisons; and
 * geometry builders and debug aids that draw lines and boxes in their own transactions. Picking
 * runs GetFace or GetCurve → GetElementFromRef, which resolves linked elements →
 * GetGeometryElement, which moves linked geometry into host coordinates → AddCurvesAndSolids. The
 * clicked point is then projected onto each candidate face or curve until one lies under it.
 * ParaWrapper gives string access to two structural parameters of one element.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Brimeto.Ribbon.Extensions;
using Brimeto.Ribbon.Resources;
using Brimeto.Ribbon.SelectionFilters;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Text.RegularExpressions;

namespace Brimeto.Ribbon.Utils
{
    public class Utils
    {
        /// <summary>
        /// Opening with FileShare.None fails with an IOException while another handle holds the
        /// file, so the method returns true. FileNotFoundException derives from IOException, so a
        /// missing file also yields true. Other exceptions, such as UnauthorizedAccessException,
        /// are not caught and reach the caller.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            try
            {
                using (FileStream stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    stream.Close();
                }
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Works in two passes. Splitting on Path.GetInvalidFileNameChars and re-joining drops the
        /// platform's invalid file-name characters, then the regex removes @ &amp; ' ( ) &lt; &gt;
        /// # { }. On Windows "Plan: L1 (A)" loses the colon and then the parentheses, giving "Plan
        /// L1 A".
        /// </summary>
        public static string RemoveInvalidChars(string filename)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            string[] splits = filename.Split(invalidChars);
            string all = string.Concat(splits);

            all = Regex.Replace(all, @"(@|&|'|\(|\)|<|>|#|\{|\})", "");

            return all;
        }

        /// <summary>
        /// Puts no space after the prefix and none between channels, so pure red becomes
        /// "RGB255,0,0".
        /// </summary>
        public static string ColorToString(Color color)
        {
            string red = color.Red.ToString();
            string green = color.Green.ToString();
            string blue = color.Blue.ToString();

            return ("RGB" + red + "," + green + "," + blue);
        }

        /// <summary>
        /// Compares only the three channel values, so two distinct Color objects with equal
        /// components count as the same.
        /// </summary>
        public static bool ColorsAreSame(Color c1, Color c2)
        {
            return (c1.Red == c2.Red) && (c1.Green == c2.Green) && (c1.Blue == c2.Blue);
        }

        /// <summary>
        /// Unlike its neighbours this is an instance method. Each coordinate is rounded with
        /// Math.Round's default round-half-to-even rule, so (1.4, 2.5, -0.6) gives "1, 2, -1".
        /// </summary>
        public string XYZToString(XYZ pt)
        {
            return string.Format("{0}, {1}, {2}", Math.Round(pt.X), Math.Round(pt.Y), Math.Round(pt.Z));
        }

        /// <summary>
        /// Resolves each id in the view's own document and returns the first Viewport that places
        /// this view. Ids of other element kinds are skipped, and null comes back when nothing
        /// matches or the collection is empty.
        /// </summary>
        public static Viewport GetViewport(View view, ICollection<ElementId> possibleViewports)
        {
            Document doc = view.Document;

            foreach (ElementId filteredElementId in possibleViewports)
            {
                if (doc.GetElement(filteredElementId) is Viewport viewport)
                {
                    if (viewport.ViewId == view.Id)
                    {
                        return viewport;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search like GetViewport, but over ready schedule instances matched by ScheduleId.
        /// Null entries are skipped, and null is returned when no instance shows the schedule.
        /// </summary>
        public static ScheduleSheetInstance GetScheduleViewport(View view, IEnumerable<ScheduleSheetInstance> possibleViewports)
        {
            foreach (ScheduleSheetInstance scheduleInstance in possibleViewports)
            {
                if (scheduleInstance != null)
                { 
                    if (scheduleInstance.ScheduleId == view.Id)
                    { 
                        return scheduleInstance;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Scans every title-block family instance in doc and returns the first owned by the sheet.
        /// A sheet with several title blocks yields whichever the collector lists first; a sheet
        /// with none yields null.
        /// </summary>
        public static FamilyInstance GetTitleblock(Document doc, ElementId sheetId)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_TitleBlocks).Cast<FamilyInstance>()
                .FirstOrDefault((FamilyInstance q) => q.OwnerViewId == sheetId);
        }

        /// <summary>
        /// Looks under the roaming ApplicationData folder for &lt;calling
        /// assembly&gt;.bundle/Contents/Resources. GetCallingAssembly names the assembly that
        /// called this method, so the path follows the caller. A subfolder named after Revit's
        /// VersionNumber wins. Otherwise the last top-level subdirectory from
        /// Directory.GetDirectories is used, which is null when there are none. Null is also
        /// returned when the Resources folder is missing.
        /// </summary>
        public static string GetPathToBundleResources(Autodesk.Revit.UI.UIApplication uiApp)
        {

            string version_number = uiApp.Application.VersionNumber;
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); //appDataPath is: C:/Users/{username}/AppData/Roaming
            string callingAssemblyName = Assembly.GetCallingAssembly().GetName().Name;

            var bundlePath = System.IO.Path.Combine(appDataPath, "Autodesk", "ApplicationPlugins", $"{callingAssemblyName}.bundle", "Contents", "Resources");
            var bundlePathSpecificVersion = Path.Combine(bundlePath, version_number); //bundlePath is: C:\Users\{username}\AppData\Roaming\Autodesk\ApplicationPlugins\{pluginName}.bundle\Contents\Resources\

            if (Directory.Exists(bundlePathSpecificVersion)) return bundlePathSpecificVersion;
            else if (Directory.Exists(bundlePath))
            {
                return Directory.GetDirectories(bundlePath, "*", SearchOption.TopDirectoryOnly).LastOrDefault();
            }

            return null;
        }

        /// <summary>
        /// For a model not in the cloud this is simply doc.PathName. For a cloud model it
        /// recursively searches the version's local CollaborationCache for a file named &lt;model
        /// GUID&gt;&lt;extension of PathName&gt;. It skips any path containing CentralCache and
        /// returns the first hit, or null if there is none.
        /// </summary>
        public static string GetCloudModelLocalCacheFilepath(Document doc, string version_number)
        {
            var doc_name = doc.Title; //document title = document name
            var doc_extension = System.IO.Path.GetExtension(doc.PathName);

            // 1. Get document's central model GUID
            string filepath = null;
            if (doc.IsModelInCloud)
            {
                // GET CACHE FOLDER GUID
                ModelPath cloudPath = doc.GetCloudModelPath();
                string cloud_model_guid = cloudPath.GetModelGUID().ToString();

                // GET LOCAL CACHE
                // 2. Get folder with files corresponding to this GUID
                string localappdata_path = System.IO.Path.Combine(GetRevitLocalAppDataPath(version_number), "CollaborationCache");
                string filename_to_find = cloud_model_guid + doc_extension;
                // Directory.GetFiles throws DirectoryNotFoundException when the CollaborationCache
                // folder does not exist for that version.
                var results = Directory.GetFiles(localappdata_path, filename_to_find, SearchOption.AllDirectories).Where(
                    c => !c.Contains(@"CentralCache")
                ).ToArray();

                if (results.Length > 0)
                {
                    filepath = results[0];
                }

            }
            else
            {
                filepath = doc.PathName;
            }

            return filepath;
        }

        /// <summary>
        /// Sets only the current thread's UI culture, so later resource lookups on this thread that
        /// follow CurrentUICulture change language. Spanish Revit maps to "es", and every other
        /// language falls back to "en".
        /// </summary>
        public static void LocaliseApp(Autodesk.Revit.UI.UIApplication uiApp)
        {
            switch (uiApp.Application.Language)
            {
                case LanguageType.Spanish:
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("es");
                    return;
                default:
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en");
                    return;
            }
        }

        /// <summary>
        /// The local and roaming variants differ only in the special folder; both end in
        /// Autodesk/Revit/Autodesk Revit &lt;version&gt;.
        /// </summary>
        private static string GetRevitLocalAppDataPath(string version_number)
        {
            // Get path to local %AppData% Autodesk Revit folder
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Autodesk", "Revit", "Autodesk Revit " + version_number);
        }

        private static string GetRevitAppDataPath(string version_number)
        {
            // Get path to roaming %AppData% Autodesk Revit folder
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "Revit", "Autodesk Revit " + version_number);
        }

        /// <summary>
        /// Revit.ini is taken from the roaming tree, not the local one.
        /// </summary>
        private static string GetIniFilePath(string version_number)
        {
            // Path to Revit.ini file
            string filename = "Revit.ini";
            return Path.Combine(GetRevitAppDataPath(version_number), filename);
        }

        /// <summary>
        /// Reads the first Revit.ini line starting with ProjectPath, strips "ProjectPath=" and
        /// expands environment variables such as %USERPROFILE%. File.ReadLines throws if the ini
        /// file is missing, and First throws InvalidOperationException when no such line exists. If
        /// the expanded folder is absent, My Documents is used instead. A DynaOne subfolder is
        /// created there when needed and its path returned.
        /// </summary>
        public static string GetLocalFilesDirectory(string versionNumber)
        {
            var iniFile = GetIniFilePath(versionNumber);

            var projectPathLine = File.ReadLines(iniFile).First(x => x.StartsWith("ProjectPath"));
            var projectPath = projectPathLine.Replace("ProjectPath=", "");
            var expandedPath = Environment.ExpandEnvironmentVariables(projectPath); // expands %USERPROFILE%

            if (!Directory.Exists(expandedPath))
            {
                expandedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }

            var directoryName = System.IO.Path.Combine(expandedPath, "DynaOne");

            if (!Directory.Exists(directoryName)) Directory.CreateDirectory(directoryName);

            return directoryName;
        }


        /// <summary>
        /// Returns a closed loop in the XY plane with a corner at the origin, walked (0,0) → (w,0)
        /// → (w,h) → (0,h) → (0,0), counter-clockwise seen from +Z. For example, w = 2 and h = 1
        /// give a 2 × 1 rectangle. CurveLoop.Create needs the four lines joined end to end in this
        /// order.
        /// </summary>
        public static CurveLoop CreateRectangle(double w, double h)
        {

            // Height boundaries
            XYZ pt1 = XYZ.Zero;
            XYZ pt4 = new XYZ(w, 0, 0);

            // Width boundaries
            XYZ pt2 = new XYZ(w, h, 0);
            XYZ pt3 = new XYZ(0, h, 0);


            IList<Curve> curves = new List<Curve>();
            curves.Add(Line.CreateBound(pt1, pt4));
            curves.Add(Line.CreateBound(pt4, pt2));
            curves.Add(Line.CreateBound(pt2, pt3));
            curves.Add(Line.CreateBound(pt3, pt1));

            return CurveLoop.Create(curves);

        }

        /// <summary>
        /// Evaluates the Min–Max diagonal at normalized parameter 0.5, so Min (0,0,0) and Max
        /// (4,2,6) give (2,1,3). The result is in the same coordinates as Min and Max, with
        /// box.Transform not applied.
        /// </summary>
        public static XYZ GetBoundingBoxCentroid(BoundingBoxXYZ bBox)
        {
            XYZ minPt = bBox.Min;
            XYZ maxPt = bBox.Max;
            Line bBoxLine = Line.CreateBound(minPt, maxPt);
            return bBoxLine.Evaluate(0.5, true);
        }

        /// <summary>
        /// AngleTo yields a value in [0, π], and rounding to 10 decimals lets nearly equal angles
        /// compare exactly. An angle of 3.14159265358979 rounds to 3.1415926536, the same as
        /// rounded π, so opposite vectors count as parallel.
        /// </summary>
        public static bool VectorsAreParallel(XYZ v1, XYZ v2)
        {
            double angle = v1.AngleTo(v2);
            angle = Math.Round(angle, 10);
            double piRounded = Math.Round(Math.PI, 10);
            return ((angle == 0) || (angle == piRounded));
        }

        /// <summary>
        /// Uses the same rounding as VectorsAreParallel but accepts only an angle of 0, so opposite
        /// vectors return false.
        /// </summary>
        public static bool VectorsAreParallelAndHaveSameDirection(XYZ v1, XYZ v2)
        {
            double angle = v1.AngleTo(v2);
            angle = Math.Round(angle, 10);
            return angle == 0;
        }

        /// <summary>
        /// Accepts only an angle that rounds to π at 10 decimals.
        /// </summary>
        public static bool VectorsAreParallelAndHaveOppositeDirection(XYZ v1, XYZ v2)
        {
            double angle = v1.AngleTo(v2);
            angle = Math.Round(angle, 10);
            double piRounded = Math.Round(Math.PI, 10);
            return angle == piRounded;
        }


        /// <summary>
        /// Sorts each object into the matching collection. Every GeometryInstance is expanded
        /// through GetInstanceGeometry, which applies the instance transform, and recursed into, so
        /// nested family geometry is flattened. Objects of any other kind, such as meshes or
        /// points, are ignored. Both collections are appended to and never cleared, so callers pass
        /// empty ones.
        /// </summary>
        public static void AddCurvesAndSolids(GeometryElement geomElem, ref CurveArray curves, ref List<Solid> solids)
        {
            foreach (GeometryObject curr in geomElem)
            {
                if (curr is Curve curve)
                    curves.Append(curve);
                else if (curr is Solid solid)
                    solids.Add(solid);
                else if (curr is GeometryInstance instance)
                {
                    GeometryElement geometryInstanceElement = instance.GetInstanceGeometry();
                    if (geometryInstanceElement != null)
                        AddCurvesAndSolids(geometryInstanceElement, ref curves, ref solids);
                }
                    

            }
        }

        /// <summary>
        /// Extrudes the box's bottom rectangle at Min.Z upward by Max.Z − Min.Z, reading Min and
        /// Max in the box's own coordinates. Applying box.Transform afterwards places the solid
        /// where the box sits in the model.
        /// </summary>
        private static Solid BoxToSolid(BoundingBoxXYZ box)
        {
            //Define min and max points
            XYZ pt1 = new XYZ(box.Min.X, box.Min.Y, box.Min.Z);
            XYZ pt2 = new XYZ(box.Max.X, box.Min.Y, box.Min.Z);
            XYZ pt3 = new XYZ(box.Max.X, box.Max.Y, box.Min.Z);
            XYZ pt4 = new XYZ(box.Min.X, box.Max.Y, box.Min.Z);

            //Define lines
            Line l1 = Line.CreateBound(pt1, pt2);
            Line l2 = Line.CreateBound(pt2, pt3);
            Line l3 = Line.CreateBound(pt3, pt4);
            Line l4 = Line.CreateBound(pt4, pt1);

            //Create Curveloop
            List<Curve> l = new List<Curve>() { l1, l2, l3, l4 };

            //Calculate height for extrusion
            double h = box.Max.Z - box.Min.Z;

            //Create CurveLoop from box
            CurveLoop cL = CurveLoop.Create(l);

            //Create a solid
            List<CurveLoop> cLs = new List<CurveLoop>() { cL };
            Solid mainSolid = GeometryCreationUtilities.CreateExtrusionGeometry(cLs, XYZ.BasisZ, h);
            return SolidUtils.CreateTransformed(mainSolid, box.Transform);
        }

        /// <summary>
        /// Normalizes vector first, so only its direction counts, and scales it to length, which
        /// defaults to 1. The sketch plane runs through both endpoints and the fixed point (8, 9,
        /// 10), because NewModelCurve needs the curve to lie on its plane. The method starts and
        /// commits its own transaction, so no other transaction may be open on doc.
        /// </summary>
        public static void CreateModelLine(Document doc, XYZ vector, XYZ origin, double length = 1)
        {
            vector = vector.Normalize().Multiply(length);

            var geomLine = Line.CreateBound(XYZ.Zero, vector);
            var translation = Transform.CreateTranslation(origin);
            // Moving a line built from the origin puts its start at origin. For example, vector
            // (0,3,0), length 2 and origin (1,1,1) give the line (1,1,1) → (1,3,1).
            geomLine = geomLine.CreateTransformed(translation) as Line;

            // https://forums.autodesk.com/t5/revit-api-forum/3d-line/td-p/5880208
            Plane plane = Plane.CreateByThreePoints(geomLine.GetEndPoint(0), geomLine.GetEndPoint(1), new XYZ(8, 9, 10));

            using (Transaction tx = new Transaction(doc))
            {
                tx.Start("InternalHelpers - ShowVector");

                SketchPlane sketchPlane = SketchPlane.Create(doc, plane);

                doc.Create.NewModelCurve(geomLine, sketchPlane);

                tx.Commit();
            }
        }

        /// <summary>
        /// Draws an existing line the same way as the overload above, with the same fixed third
        /// point for the sketch plane and its own transaction.
        /// </summary>
        public static void CreateModelLine(Document doc, Line line)
        {
            using (Transaction tx = new Transaction(doc))
            {

                Plane plane = Plane.CreateByThreePoints(line.GetEndPoint(0), line.GetEndPoint(1), new XYZ(8, 9, 10));

                tx.Start("InternalHelpers - CreateModelLine");

                SketchPlane sketchPlane = SketchPlane.Create(doc, plane);

                doc.Create.NewModelCurve(line, sketchPlane);

                tx.Commit();
            }
        }

        /// <summary>
        /// Draws the box as a Generic Model DirectShape named HelperBox and tagged with the active
        /// add-in id. Its surface transparency is set in the active view only, where Revit accepts
        /// 0 (opaque) to 100. Runs in its own transaction.
        /// </summary>
        public static void ShowBox(Document doc, BoundingBoxXYZ box, int transparency = 0)
        {
            ElementId categoryId = new ElementId(BuiltInCategory.OST_GenericModel);
            string appId = doc.Application.ActiveAddInId.ToString();

            GeometryObject solid = BoxToSolid(box);
            var solids = new List<GeometryObject>()
            {
                solid
            };

            using (Transaction tx = new Transaction(doc))
            {
                tx.Start("InternalHelpers - ShowBox");

                DirectShape ds = DirectShape.CreateElement(doc, categoryId);
                ds.ApplicationId = appId;
                ds.SetShape(solids);
                ds.Name = "HelperBox";

                var ogS = new OverrideGraphicSettings();
                ogS.SetSurfaceTransparency(transparency);
                doc.ActiveView.SetElementOverrides(ds.Id, ogS);

                tx.Commit();
            }
        }

        /// <summary>
        /// If the reference points at a RevitLinkInstance, link receives it and the element is
        /// fetched from the linked document by LinkedElementId. Otherwise link is set to null and
        /// the element comes from doc. The incoming value of link is always overwritten.
        /// </summary>
        public static Element GetElementFromRef(Document doc, Reference pickedRef, ref RevitLinkInstance link)
        {
            link = doc.GetElement(pickedRef.ElementId) as RevitLinkInstance;

            if (link != null)
            {
                Document linkDoc = link.GetLinkDocument();
                ElementId linkedEltId = pickedRef.LinkedElementId;
                return linkDoc.GetElement(linkedEltId);
            }

            return doc.GetElement(pickedRef.ElementId);
        }

        /// <summary>
        /// Both branches use the host document's active view, because a link instance's Document is
        /// the host, so visibility follows what the user sees. Linked geometry is moved by the
        /// link's total transform into host coordinates, which lets callers compare it with
        /// Reference.GlobalPoint. An identity transform is skipped.
        /// </summary>
        public static GeometryElement GetGeometryElement(Element element, RevitLinkInstance link = null)
        {
            Options options = new Options();

            if (link == null)
            {
                options.View = element.Document.ActiveView;
            }
            else
            {
                options.View = link.Document.ActiveView;
            }

            GeometryElement geomElem = element.get_Geometry(options);

            if (link != null)
            { 
                var linkTransform = link.GetTotalTransform();
                if (!linkTransform.IsIdentity)
                {
                    geomElem = geomElem.GetTransformed(linkTransform);
                }
            }

            return geomElem;
        }

        /// <summary>
        /// Tests planar faces only, in solid order, and returns the first face whose projection of
        /// the picked point lies at a distance that rounds to 0 at 6 decimals. A distance of 4e-7
        /// counts as on the face; 2e-6 does not. Returns null when nothing matches or there is no
        /// geometry.
        /// </summary>
        public static Face GetFaceFromElement(Element element, Reference pickedRef, RevitLinkInstance link = null)
        {
            GeometryElement geomElem = Utils.GetGeometryElement(element, link);

            if (geomElem != null)
            {
                CurveArray curves = new CurveArray();
                List<Solid> solids = new List<Solid>();

                Utils.AddCurvesAndSolids(geomElem, ref curves, ref solids);
                foreach (Solid solid in solids)
                {
                    FaceArray faces = solid.Faces;

                    foreach (Face face in faces)
                    {
                        if (face is PlanarFace)
                        {
                            IntersectionResult result = face.Project(pickedRef.GlobalPoint);
                            if (result != null)
                            {
                                XYZ projPt = result.XYZPoint;
                                double dist = projPt.DistanceTo(pickedRef.GlobalPoint);
                                dist = Math.Round(dist, 6);

                                if (dist == 0)
                                {
                                    return face;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Asks the user to pick a point on an element that FaceSelectionFilter admits, then
        /// resolves links and returns the face under the click, or null. PickObject throws
        /// OperationCanceledException if the user cancels.
        /// </summary>
        public static Autodesk.Revit.DB.Face GetFace(Autodesk.Revit.UI.UIDocument uiDoc, string msg)
        {
            Document doc = uiDoc.Document;

            FaceSelectionFilter fF = new FaceSelectionFilter(doc);
            Reference pickedRef = uiDoc.Selection.PickObject(
                ObjectType.PointOnElement,
                fF,
                msg);


            RevitLinkInstance link = null;
            Element element = Utils.GetElementFromRef(doc, pickedRef, ref link);

            return Utils.GetFaceFromElement(element, pickedRef, link);
        }

        /// <summary>
        /// Free curves from the geometry are tested first, then every edge of every solid. The
        /// first candidate that meets the same 6-decimal projection test as GetFaceFromElement is
        /// returned, or null if none does.
        /// </summary>
        public static Autodesk.Revit.DB.Curve GetCurve(Autodesk.Revit.UI.UIDocument uiDoc, string msg)
        {
            Document doc = uiDoc.Document;

            LineSelectionFilter lF = new LineSelectionFilter(doc);
            Reference pickedRef = uiDoc.Selection.PickObject(
                ObjectType.PointOnElement,
                lF,
                msg);

            RevitLinkInstance link = null;
            Element element = Utils.GetElementFromRef(doc, pickedRef, ref link);
            GeometryElement geomElem = Utils.GetGeometryElement(element, link);

            if (geomElem != null)
            {
                CurveArray curves = new CurveArray();
                List<Solid> solids = new List<Solid>();

                AddCurvesAndSolids(geomElem, ref curves, ref solids);

                // each solid represents "visible" solid geometry, one of which is found point on
                foreach (Solid solid in solids)
                {
                    EdgeArray edges = solid.Edges;

                    foreach (Edge edge in edges)
                    {
                        curves.Append(edge.AsCurve());
                    }
                }

                foreach (Curve curve in curves)
                {
                    IntersectionResult result = curve.Project(pickedRef.GlobalPoint);
                    if (result != null)
                    {
                        XYZ projPt = result.XYZPoint;
                        double dist = projPt.DistanceTo(pickedRef.GlobalPoint);
                        dist = Math.Round(dist, 6);

                        if (dist == 0)
                        {
                            return curve;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Matches the name exactly and case-sensitively. Returns the first TextNoteType found when
        /// several share the name, and null when none has it.
        /// </summary>
        public static TextNoteType GetTextNoteTypeByName(Document doc, string name)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).FirstOrDefault((Element q) => q.Name.Equals(name)) as TextNoteType;
        }

        /// <summary>
        /// Sorts all non-type element ids by numeric value, descending, and takes the first. The
        /// result is the highest id, or null when the document has no such elements.
        /// </summary>
        public static ElementId GetLastCreatedElementId(Document doc)
        {
            return new FilteredElementCollector(doc)
                .WhereElementIsNotElementType()
                .ToElementIds()
                .OrderByDescending((ElementId x) => x.GetValue())
                .FirstOrDefault();
        }

        /// <summary>
        /// Shows a modal information dialog with a single OK button; the "Info" title is a fixed
        /// string.
        /// </summary>
        public static void ShowInfoTD(string instruction, string content)
        {
            TaskDialog td = new TaskDialog("Info");
            td.MainIcon = TaskDialogIcon.TaskDialogIconInformation;
            td.CommonButtons = TaskDialogCommonButtons.Ok;
            td.MainInstruction = instruction;
            td.MainContent = content;

            td.Show();
        }

        /// <summary>
        /// Shows a modal warning dialog with one command link. Choosing the link opens link through
        /// the shell, while OK or closing the dialog does nothing further.
        /// </summary>
        public static void ShowWarningTD(string instruction, string content, string link)
        {
            TaskDialog td = new TaskDialog(LocalisedTexts.Warning) { MainIcon = TaskDialogIcon.TaskDialogIconWarning, CommonButtons = TaskDialogCommonButtons.Ok, MainInstruction = instruction, MainContent = content };

            td.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, LocalisedTexts.ForMoreInfo);
            TaskDialogResult result = td.Show();

            if (result == TaskDialogResult.CommandLink1)
            {
                // Sets the information about how to start a process, including the file name
                // of a document
                ProcessStartInfo startInfo = new ProcessStartInfo(link) { UseShellExecute = true };

                // Starts a new process and opens the document in an application associated
                // with it
                Process.Start(startInfo);
            }
        }

        /// <summary>
        /// Works like ShowWarningTD except for the localised Error title and the error icon.
        /// </summary>
        public static void ShowErrorTD(string instruction, string content, string link)
        {
            TaskDialog td = new TaskDialog(LocalisedTexts.Error) {
                MainIcon = TaskDialogIcon.TaskDialogIconError, CommonButtons = TaskDialogCommonButtons.Ok, MainInstruction = instruction, MainContent = content
            };

            td.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, LocalisedTexts.ForMoreInfo);
            TaskDialogResult result = td.Show();

            if (result == TaskDialogResult.CommandLink1)
            {
                // Sets the information about how to start a process, including the file name
                // of a document
                ProcessStartInfo startInfo = new ProcessStartInfo(link) { UseShellExecute = true };

                // Starts a new process and opens the document in an application associated
                // with it
                Process.Start(startInfo);
            }
        }

    }

    /// <summary>
    /// Wraps one element and exposes two structural parameters as strings. Each access looks the
    /// parameter up again, and the element must carry that parameter. The setters write through
    /// Parameter.Set, so they need an open transaction on the element's document.
    /// </summary>
    class ParaWrapper
    {
        Element _e;

        /// <summary>
        /// Fetches the built-in parameter from the wrapped element on every call; nothing is
        /// cached.
        /// </summary>
        Parameter _p(BuiltInParameter bip)
        {
            return _e.get_Parameter(bip);
        }

        public ParaWrapper(Element e)
        {
            _e = e;
        }
        /// <summary>
        /// Reads the parameter's display string with AsValueString and writes it by passing a
        /// string to Set.
        /// </summary>
        public string StructuralUsage
        {
            get
            {
                return _p(BuiltInParameter.STRUCTURAL_FRAMING_ACTUAL_USAGE).AsValueString();
            }
            set
            {
                _p(BuiltInParameter.STRUCTURAL_FRAMING_ACTUAL_USAGE).Set(value);
            }
        }

        public string Structural
        {
            get
            {
                return _p(BuiltInParameter.INSTANCE_STRUCT_USAGE_TEXT_PARAM).AsValueString();
            }
            set
            {
                _p(BuiltInParameter.INSTANCE_STRUCT_USAGE_TEXT_PARAM).Set(value);
            }
        }


    }
}
