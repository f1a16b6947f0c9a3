// Stand-in for Autodesk Revit's RevitAPI.dll (not Autodesk's code): application services, add-in id and command attributes.
using System;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// This stub's LanguageType stops at Italian, while Revit's enum goes on with many further
    /// languages.
    /// </summary>
    public enum LanguageType
    {
        Unknown = -1,
        English_USA,
        German,
        Spanish,
        French,
        Italian
    }

    public class Application
    {
        public Application() { } // host side
        public string VersionNumber { get; set; } = "2025"; // host side: setter
        public LanguageType Language { get; set; } = LanguageType.English_USA; // host side: setter
        public DB.AddInId ActiveAddInId { get; set; } = new DB.AddInId(Guid.NewGuid()); // host side: setter
    }

    public class ControlledApplication
    {
        internal ControlledApplication() { }
    }
}

namespace Autodesk.Revit.DB
{
    public class AddInId
    {
        private readonly Guid guid;

        public AddInId(Guid val)
        {
            guid = val;
        }

        public override string ToString() => guid.ToString();
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual = 1,
        ReadOnly = 2
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}
