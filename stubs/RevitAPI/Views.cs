// Stand-in for Autodesk Revit's RevitAPI.dll (not Autodesk's code): views, view family types, section creation and overrides.
namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        Invalid,
        ThreeDimensional,
        FloorPlan,
        CeilingPlan,
        Elevation,
        Section,
        Detail,
        Drafting
    }

    public enum ViewType
    {
        Undefined,
        FloorPlan,
        CeilingPlan,
        Elevation,
        ThreeD,
        DraftingView,
        Section,
        Detail
    }

    public enum ViewDetailLevel
    {
        Undefined,
        Coarse,
        Medium,
        Fine
    }

    public class ViewFamilyType : ElementType
    {
        public ViewFamilyType(Document document, ViewFamily viewFamily) // host side
        {
            ViewFamily = viewFamily;
            SetNameUnchecked(viewFamily.ToString());
            document.Add(this);
        }

        public ViewFamily ViewFamily { get; }
    }

    public class OverrideGraphicSettings
    {
        public OverrideGraphicSettings SetSurfaceTransparency(int transparency)
        {
            if (transparency < 0 || transparency > 100)
            {
                throw new Exceptions.ArgumentException("transparency must be between 0 and 100.");
            }
            // The transparency is checked but not kept, so these settings carry nothing, unlike
            // Revit, where GetSurfaceTransparency returns the stored value.
            return this;
        }
    }

    public class View : Element
    {
        private ViewDetailLevel detailLevel = ViewDetailLevel.Coarse;
        private bool cropBoxActive = true, cropBoxVisible = true;
        private protected BoundingBoxXYZ cropBox = new BoundingBoxXYZ();

        internal View(ViewType viewType)
        {
            ViewType = viewType;
        }

        public ViewType ViewType { get; }

        public ViewDetailLevel DetailLevel { get => detailLevel; set => detailLevel = Modified(value); }
        public bool CropBoxActive { get => cropBoxActive; set => cropBoxActive = Modified(value); }
        public bool CropBoxVisible { get => cropBoxVisible; set => cropBoxVisible = Modified(value); }

        // Copies in and out, as Revit hands out a new box on every read.
        public BoundingBoxXYZ CropBox
        {
            get => cropBox.Copy();
            set => cropBox = Modified(value).Copy();
        }

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            // Nothing is recorded, whereas Revit applies the overrides to the element in this view
            // and returns them from GetElementOverrides.
            Document.EnsureModifiable();
        }
    }

    public class ViewSection : View
    {
        private ViewSection(ViewType viewType) : base(viewType) { }

        public static ViewSection CreateDetail(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox)
        {
            document.EnsureModifiable();
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || (type.ViewFamily != ViewFamily.Section && type.ViewFamily != ViewFamily.Detail))
            {
                throw new Exceptions.ArgumentException("viewFamilyTypeId is not a Section or Detail view family type.");
            }
            if (sectionBox == null)
            {
                throw new Exceptions.ArgumentException("sectionBox is null.");
            }
            var view = new ViewSection(type.ViewFamily == ViewFamily.Detail ? ViewType.Detail : ViewType.Section) { cropBox = sectionBox.Copy() };
            document.Add(view);
            view.SetNameUnchecked((type.ViewFamily == ViewFamily.Detail ? "Detail " : "Section ") + view.Id);
            return view;
        }
    }
}
