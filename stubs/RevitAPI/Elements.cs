// Stand-in for Autodesk Revit's RevitAPI.dll (not Autodesk's code): elements - categories, parameters, types, direct shapes, instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_Lines = -2000051,
        OST_GenericModel = -2000151,
        OST_Views = -2000279,
        OST_TitleBlocks = -2000280,
        OST_RvtLinks = -2001352
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
        STRUCTURAL_FRAMING_ACTUAL_USAGE,
        INSTANCE_STRUCT_USAGE_TEXT_PARAM
    }

    public class Category
    {
        internal Category(BuiltInCategory category)
        {
            Id = new ElementId(category);
            // The name is the enum member without its prefix, such as GenericModel or RvtLinks,
            // whereas Revit gives the category's localized display name, such as Generic Models.
            Name = category.ToString().Replace("OST_", "");
        }

        public ElementId Id { get; }
        public string Name { get; }
    }

    public class Parameter
    {
        private readonly Element element;
        private string value;

        internal Parameter(Element element)
        {
            this.element = element;
        }

        public string AsValueString() => value;

        public bool Set(string value)
        {
            element.Document.EnsureModifiable();
            this.value = value;
            return true;
        }
    }

    public class Element
    {
        private readonly Dictionary<BuiltInParameter, Parameter> parameters = new Dictionary<BuiltInParameter, Parameter>();
        private string name = "";

        internal Element() { }

        public ElementId Id { get; internal set; }
        public Document Document { get; internal set; }
        public Category Category { get; internal set; }
        public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;

        public string Name
        {
            get => name;
            set => name = Modified(value);
        }

        internal List<GeometryObject> Shape { get; set; }

        /// <summary>
        /// The options are ignored here, while Revit uses their detail level, view and reference
        /// settings to choose the geometry it returns.
        /// </summary>
        public GeometryElement get_Geometry(Options options) => BuildGeometry();

        // The axis-aligned box of the element's geometry in its document's coordinates.
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            // The view argument is ignored, whereas Revit gives a view-specific box when a view is
            // passed; here the box comes from the geometry's points whatever the view.
            List<XYZ> points = BuildGeometry()?.Points().ToList();
            if (points == null || points.Count == 0)
            {
                return null;
            }
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
        }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            // Revit returns null when the element has no such parameter; this stub instead creates
            // an empty parameter on first request for any BuiltInParameter.
            if (!parameters.TryGetValue(parameterId, out Parameter parameter))
            {
                parameters[parameterId] = parameter = new Parameter(this);
            }
            return parameter;
        }

        internal virtual GeometryElement BuildGeometry() => Shape == null ? null : new GeometryElement(Shape);

        internal void SetNameUnchecked(string value) => name = value;

        // Passes the value through once the document is open to changes.
        internal T Modified<T>(T value)
        {
            Document.EnsureModifiable();
            return value;
        }
    }

    public class ElementSet : IEnumerable
    {
        private readonly List<Element> elements = new List<Element>();

        public bool Insert(Element element)
        {
            if (elements.Contains(element))
            {
                return false;
            }
            elements.Add(element);
            return true;
        }

        public IEnumerator GetEnumerator() => elements.GetEnumerator();
    }

    public class CategorySet : IEnumerable
    {
        private readonly List<Category> categories = new List<Category>();

        public bool Insert(Category category)
        {
            if (categories.Contains(category))
            {
                return false;
            }
            categories.Add(category);
            return true;
        }

        public IEnumerator GetEnumerator() => categories.GetEnumerator();
    }

    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }

    public class DirectShape : Element
    {
        private DirectShape() { }

        public string ApplicationId { get; set; }

        public static DirectShape CreateElement(Document document, ElementId categoryId)
        {
            document.EnsureModifiable();
            // Every category listed in BuiltInCategory except INVALID passes here, whereas Revit
            // accepts only those for which DirectShape.IsValidCategoryId is true.
            if (categoryId == null || !Enum.IsDefined(typeof(BuiltInCategory), (int)categoryId.Value) || categoryId.Value == -1)
            {
                throw new Exceptions.ArgumentException("categoryId is not a valid category for a DirectShape.");
            }
            var shape = new DirectShape { Category = new Category((BuiltInCategory)categoryId.Value) };
            document.Add(shape);
            return shape;
        }

        public void SetShape(IList<GeometryObject> shape)
        {
            Document.EnsureModifiable();
            if (shape == null || shape.Any(g => !(g is Solid || g is Curve)))
            {
                throw new Exceptions.ArgumentException("The shape may hold only solids and curves.");
            }
            Shape = shape.ToList();
        }
    }

    public class SketchPlane : Element
    {
        private SketchPlane() { }

        internal Plane Plane { get; private set; }

        public static SketchPlane Create(Document document, Plane plane)
        {
            document.EnsureModifiable();
            var sketchPlane = new SketchPlane { Plane = plane };
            document.Add(sketchPlane);
            return sketchPlane;
        }
    }

    public class ModelCurve : Element
    {
        internal ModelCurve() { }
    }

    public class Instance : Element
    {
        internal Instance() { }

        internal Transform Transform { get; set; } = Transform.Identity;

        public Transform GetTotalTransform() => new Transform(Transform);
    }

    public class FamilyInstance : Instance
    {
        internal FamilyInstance() { }
    }

    public class RevitLinkInstance : Instance
    {
        private readonly Document linkDocument;

        public RevitLinkInstance(Document hostDocument, Document linkDocument, Transform transform) // host side
        {
            this.linkDocument = linkDocument;
            Transform = new Transform(transform);
            Category = new Category(BuiltInCategory.OST_RvtLinks);
            SetNameUnchecked(linkDocument.Title);
            hostDocument.Add(this);
        }

        public Document GetLinkDocument() => linkDocument;

        // The linked model's geometry, as one instance placed by the link's transform.
        internal override GeometryElement BuildGeometry()
        {
            var objects = linkDocument.Elements.Where(e => !(e is RevitLinkInstance)).Select(e => e.BuildGeometry()).Where(g => g != null);
            return new GeometryElement(new[] { new GeometryInstance(new GeometryElement(objects.SelectMany(g => g)), Transform) });
        }
    }

    public class ElementType : Element
    {
        internal ElementType() { }
    }

    public class TextNoteType : ElementType
    {
        internal TextNoteType() { }
    }

    public class Viewport : Element
    {
        internal Viewport() { }

        public ElementId ViewId { get; internal set; }
    }

    public class ScheduleSheetInstance : Element
    {
        internal ScheduleSheetInstance() { }

        public ElementId ScheduleId { get; internal set; }
    }
}
