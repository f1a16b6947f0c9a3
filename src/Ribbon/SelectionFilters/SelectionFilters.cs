using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Brimeto.Ribbon.SelectionFilters
{
    /// <summary>
    /// Lets the user pick, on the elements of a document (or of its links), references of one type
    /// </summary>
    public abstract class ReferenceTypeSelectionFilter : ISelectionFilter
    {
        private readonly Document doc;
        private readonly ElementReferenceType referenceType;

        protected ReferenceTypeSelectionFilter(Document doc, ElementReferenceType referenceType)
        {
            this.doc = doc;
            this.referenceType = referenceType;
        }

        /// <summary>
        /// Every element passes, including link instances, and AllowReference decides.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            return elem != null;
        }

        /// <summary>
        /// reference.ElementId resolves in this document even for linked picks, where it names the
        /// link instance. The reference type must match, so pick with an ObjectType that yields it.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return reference.ElementReferenceType == referenceType && doc.GetElement(reference.ElementId) != null;
        }
    }

    /// <summary>
    /// Faces
    /// </summary>
    public class FaceSelectionFilter : ReferenceTypeSelectionFilter
    {
        public FaceSelectionFilter(Document doc) : base(doc, ElementReferenceType.REFERENCE_TYPE_SURFACE) { }
    }

    /// <summary>
    /// Curves and edges
    /// </summary>
    public class LineSelectionFilter : ReferenceTypeSelectionFilter
    {
        public LineSelectionFilter(Document doc) : base(doc, ElementReferenceType.REFERENCE_TYPE_LINEAR) { }
    }
}
