// Stand-in for Autodesk Revit's RevitAPIUI.dll (not Autodesk's code): external command/application contracts, UI application and document.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData() { } // host side
        public UIApplication Application { get; set; }
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application)
        {
            Application = application;
        }

        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; set; } // host side: setter
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(this);
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }
        public View RequestedView { get; private set; } // host side

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = CheckView(value);
        }

        // Revit switches views once the command has returned; the host side reads RequestedView.
        public void RequestViewChange(View view) => RequestedView = CheckView(view);

        private View CheckView(View view)
        {
            if (view == null || view.Document != Document)
            {
                throw new Exceptions.ArgumentException("The view is not a view of this document.");
            }
            return view;
        }
    }
}
