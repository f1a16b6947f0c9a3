// Stand-in for Autodesk Revit's RevitAPI.dll (not Autodesk's code): documents, element ids, transactions, references and collectors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public ElementId(long id)
        {
            Value = id;
        }

        public ElementId(int id) : this((long)id) { }

        public ElementId(BuiltInCategory id) : this((long)id) { }

        public static ElementId InvalidElementId => new ElementId(-1L);

        public long Value { get; }

        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);

        public override bool Equals(object obj) => obj is ElementId other && other.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    public class ModelPath
    {
        private readonly Guid modelGuid;

        internal ModelPath(Guid modelGuid)
        {
            this.modelGuid = modelGuid;
        }

        public Guid GetModelGUID() => modelGuid;
    }

    public class Document
    {
        private readonly List<Element> elements = new List<Element>();
        private long nextId = 1;

        public Document(string title, ApplicationServices.Application application = null) // host side
        {
            Title = title;
            Application = application ?? new ApplicationServices.Application();
            Create = new Creation.Document(this);
        }

        public string Title { get; }
        /// <summary>
        /// PathName and IsModelInCloud are fixed here at an empty path and false. Revit instead
        /// gives the saved file's path and whether the model is stored in the cloud.
        /// </summary>
        public string PathName => "";
        public bool IsModelInCloud => false;
        public ApplicationServices.Application Application { get; }
        public Creation.Document Create { get; }
        public View ActiveView { get; internal set; }
        public bool IsModifiable => OpenTransaction != null;

        internal Transaction OpenTransaction { get; set; }
        internal IEnumerable<Element> Elements => elements;

        public ModelPath GetCloudModelPath() => new ModelPath(Guid.Empty);

        public Element GetElement(ElementId id) => id == null ? null : elements.FirstOrDefault(e => e.Id == id);

        public Element GetElement(Reference reference) => GetElement(reference?.ElementId);

        internal void Add(Element element)
        {
            element.Document = this;
            element.Id = new ElementId(nextId++);
            elements.Add(element);
            OpenTransaction?.Added.Add(element);
        }

        internal void Remove(Element element) => elements.Remove(element);

        internal void EnsureModifiable()
        {
            if (!IsModifiable)
            {
                throw new Exceptions.ModificationOutsideTransactionException("Attempt to modify the model outside of transaction.");
            }
        }
    }

    public enum TransactionStatus
    {
        Uninitialized,
        Started,
        RolledBack,
        Committed,
        Pending,
        Error,
        Proceed
    }

    public class Transaction : IDisposable
    {
        private readonly Document document;
        private string name;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public Transaction(Document document) : this(document, null) { }

        public Transaction(Document document, string name)
        {
            this.document = document ?? throw new Exceptions.ArgumentException("document is null.");
            this.name = name;
        }

        internal List<Element> Added { get; } = new List<Element>();

        public TransactionStatus Start()
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new Exceptions.InvalidOperationException("The transaction has no name.");
            }
            return Start(name);
        }

        public TransactionStatus Start(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new Exceptions.ArgumentException("The transaction name is empty.");
            }
            if (status == TransactionStatus.Started || document.OpenTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("A transaction is already started on this document.");
            }
            this.name = name;
            Added.Clear();
            document.OpenTransaction = this;
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            Close();
            // Commit here always reports Committed. Revit's Commit can end otherwise, for instance
            // RolledBack when failures make it discard the changes.
            return status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            Close();
            // RollBack here only removes the elements added during the transaction, so changes to
            // existing elements, such as a new Name or shape, stay. Revit undoes every change the
            // transaction made.
            Added.ForEach(document.Remove);
            return status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started)
            {
                RollBack();
            }
        }

        private void Close()
        {
            if (status != TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            }
            document.OpenTransaction = null;
        }
    }

    public enum ElementReferenceType
    {
        REFERENCE_TYPE_NONE,
        REFERENCE_TYPE_LINEAR,
        REFERENCE_TYPE_SURFACE,
        REFERENCE_TYPE_FOREIGN,
        REFERENCE_TYPE_INSTANCE,
        REFERENCE_TYPE_CUT_EDGE,
        REFERENCE_TYPE_MESH,
        REFERENCE_TYPE_SUBELEMENT
    }

    public class Reference
    {
        private Reference() { }

        public Reference(Element element, ElementReferenceType type, XYZ globalPoint) // host side
        {
            ElementId = element.Id;
            ElementReferenceType = type;
            GlobalPoint = globalPoint;
        }

        public ElementId ElementId { get; private set; }
        public ElementId LinkedElementId { get; private set; } = ElementId.InvalidElementId;
        public XYZ GlobalPoint { get; private set; }
        public ElementReferenceType ElementReferenceType { get; private set; }

        public Reference CreateLinkReference(RevitLinkInstance revitLinkInstance)
        {
            return new Reference
            {
                ElementId = revitLinkInstance.Id,
                LinkedElementId = ElementId,
                GlobalPoint = GlobalPoint == null ? null : revitLinkInstance.GetTotalTransform().OfPoint(GlobalPoint),
                ElementReferenceType = ElementReferenceType
            };
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document document;
        private readonly List<Func<Element, bool>> filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            this.document = document ?? throw new Exceptions.ArgumentException("document is null.");
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            var id = new ElementId(category);
            return Where(e => e.Category != null && e.Category.Id == id);
        }

        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));

        public ICollection<ElementId> ToElementIds() => this.Select(e => e.Id).ToList();

        public IEnumerator<Element> GetEnumerator()
        {
            if (filters.Count == 0)
            {
                throw new Exceptions.InvalidOperationException("The collector has no filter applied.");
            }
            return document.Elements.Where(e => filters.All(f => f(e))).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private FilteredElementCollector Where(Func<Element, bool> filter)
        {
            filters.Add(filter);
            return this;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly DB.Document document;

        internal Document(DB.Document document)
        {
            this.document = document;
        }

        public DB.ModelCurve NewModelCurve(DB.Curve geometryCurve, DB.SketchPlane sketchPlane)
        {
            document.EnsureModifiable();
            DB.Plane plane = sketchPlane.Plane;
            if (new[] { 0, 1 }.Any(i => Math.Abs((geometryCurve.GetEndPoint(i) - plane.Origin).DotProduct(plane.Normal)) > 1e-6))
            {
                throw new Exceptions.ArgumentException("The curve does not lie in the sketch plane.");
            }
            var modelCurve = new DB.ModelCurve { Shape = new List<DB.GeometryObject> { geometryCurve } };
            document.Add(modelCurve);
            return modelCurve;
        }
    }
}
