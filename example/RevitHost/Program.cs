// Example host: does Revit's part for the add-in and no more. It reads the add-in manifest, starts the application
// class it names, prints the ribbon, opens a document with a wall, sets the user's pick and clicks the button.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    internal static class Program
    {
        /// <summary>
        /// Exit code 0 means the whole run finished, and 1 means something in it threw. With no
        /// argument, the manifest is read from MiviMex.addin beside the host's own executable.
        /// </summary>
        private static int Main(string[] args)
        {
            string manifestPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MiviMex.addin");
            try
            {
                Run(manifestPath);
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Stopped: {ex.GetType().FullName}: {ex.Message}");
                return 1;
            }
        }

        private static void Run(string manifestPath)
        {
            // Revit reads the manifest and starts the external application that it names
            XElement addIn = XDocument.Load(manifestPath).Root.Elements("AddIn").First(a => (string)a.Attribute("Type") == "Application");
            // The Assembly element is resolved against the manifest's folder, so the run does not
            // depend on the working directory. First throws when the manifest has no AddIn of type
            // Application, and Main reports that as a stop.
            string assemblyPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(manifestPath)), (string)addIn.Element("Assembly"));
            Assembly assembly = Assembly.LoadFrom(assemblyPath);
            // GetType with true throws for a class name the assembly lacks instead of giving null,
            // so a wrong FullClassName fails here.
            var application = (IExternalApplication)Activator.CreateInstance(assembly.GetType((string)addIn.Element("FullClassName"), true));
            Console.WriteLine($"Loaded {addIn.Element("FullClassName").Value} from {Path.GetFileName(assemblyPath)}");

            var controlledApplication = new UIControlledApplication();
            // OnStartup must run before PrintRibbon, because the add-in fills the ribbon during
            // its startup.
            Console.WriteLine($"OnStartup: {application.OnStartup(controlledApplication)}");
            // With several push buttons, the last one printed is the one clicked below. With none,
            // button is null and reading its class names throws.
            PushButton button = PrintRibbon(controlledApplication);

            // A document with a wall and a section view type
            var doc = new Document("Example project");
            Element wall;
            using (var transaction = new Transaction(doc, "Set up"))
            {
                transaction.Start();
                // This 10 by 0.5 rectangle in the z = 0 plane, extruded 3 along Z, gives a box
                // from x 0 to 10, y 0 to 0.5 and z 0 to 3. The pick point (5, 0.5, 1.5) is
                // therefore the middle of the face at y = 0.5.
                var profile = new List<Curve>
                {
                    Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0)),
                    Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 0.5, 0)),
                    Line.CreateBound(new XYZ(10, 0.5, 0), new XYZ(0, 0.5, 0)),
                    Line.CreateBound(new XYZ(0, 0.5, 0), new XYZ(0, 0, 0)),
                };
                Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(profile) }, XYZ.BasisZ, 3);
                // The OST_Walls category lets code that filters by category see the shape as a
                // wall.
                var shape = DirectShape.CreateElement(doc, new ElementId(BuiltInCategory.OST_Walls));
                shape.SetShape(new List<GeometryObject> { solid });
                shape.Name = "Wall";
                wall = shape;
                // Without this commit, disposing the still started transaction would roll it back
                // and take the shape out of the document again.
                transaction.Commit();
            }
            new ViewFamilyType(doc, ViewFamily.Section);

            var uiDocument = new UIDocument(doc);
            var uiApplication = new UIApplication(doc.Application) { ActiveUIDocument = uiDocument };
            // The user will pick the wall's face at y = 0.5
            uiDocument.Selection.UserPick = new Reference(wall, ElementReferenceType.REFERENCE_TYPE_SURFACE, new XYZ(5, 0.5, 1.5));

            // The click, as Revit does it: the availability class, then the button's class by its name
            var availability = (IExternalCommandAvailability)Activator.CreateInstance(assembly.GetType(button.AvailabilityClassName, true));
            // Availability is only printed; the command below runs whatever it says.
            Console.WriteLine($"Available: {availability.IsCommandAvailable(uiApplication, new CategorySet())}");
            var command = (IExternalCommand)Activator.CreateInstance(assembly.GetType(button.ClassName, true));
            // message stays empty unless the command writes to it, as a command that fails does to
            // explain itself.
            string message = "";
            Result result = command.Execute(new ExternalCommandData { Application = uiApplication }, ref message, new ElementSet());
            Console.WriteLine($"Result: {result}");
            Console.WriteLine($"Message: {message}");
            // OfClass also supplies the filter the collector needs before it can be enumerated. A
            // view without a crop box prints an empty basis.
            foreach (View view in new FilteredElementCollector(doc).OfClass(typeof(View)))
                Console.WriteLine($"View {view.Id}: {view.GetType().Name}, box basis Z {view.CropBox?.Transform.BasisZ}");
            Console.WriteLine($"Requested view: {uiDocument.RequestedView?.Id}");
        }

        /// <summary>
        /// Walks every tab, panel and push button in order, printing each one, and returns the last
        /// push button seen, or null if there is none. Newlines in the button text become spaces so
        /// that each button prints on one line.
        /// </summary>
        private static PushButton PrintRibbon(UIControlledApplication application)
        {
            PushButton button = null;
            foreach (string tab in application.TabNames)
            {
                Console.WriteLine($"Tab: {tab}");
                foreach (RibbonPanel panel in application.GetRibbonPanels(tab))
                {
                    Console.WriteLine($"  Panel: {panel.Name}");
                    foreach (PushButton item in panel.GetItems().OfType<PushButton>())
                    {
                        Console.WriteLine($"    Button {item.Name}: \"{item.ItemText.Replace('\n', ' ')}\" -> {item.ClassName} ({item.AssemblyName})");
                        Console.WriteLine($"      Tooltip: {item.ToolTip}");
                        Console.WriteLine($"      Available when: {item.AvailabilityClassName}; help: {item.GetContextualHelp()?.HelpPath}");
                        button = item;
                    }
                }
            }
            return button;
        }
    }
}
