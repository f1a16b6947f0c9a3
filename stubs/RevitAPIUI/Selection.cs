// Stand-in for Autodesk Revit's RevitAPIUI.dll (not Autodesk's code): picking - the user's pick is set beforehand by the host side.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Nothing,
        Element,
        PointOnElement,
        Edge,
        Face,
        LinkedElement,
        Subelement
    }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);

        bool AllowReference(Reference reference, XYZ position);
    }

    public class Selection
    {
        private readonly UIDocument uiDocument;

        internal Selection(UIDocument uiDocument)
        {
            this.uiDocument = uiDocument;
        }

        public Reference UserPick { get; set; } // host side

        // Gives UserPick where the filter accepts it; otherwise what pressing Esc gives in Revit.
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            Reference pick = UserPick;
            if (pick != null && (selectionFilter == null || (selectionFilter.AllowElement(uiDocument.Document.GetElement(pick.ElementId))
                && selectionFilter.AllowReference(pick, pick.GlobalPoint))))
            {
                return pick;
            }
            throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
        }
    }
}
