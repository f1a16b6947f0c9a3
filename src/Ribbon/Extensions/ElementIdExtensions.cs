using Autodesk.Revit.DB;

namespace Brimeto.Ribbon.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>
        /// The id's number (Revit 2024 and later hold it as a long)
        /// </summary>
        public static long GetValue(this ElementId id)
        {
            // Gives the full 64-bit number, used to order ids by value.
            return id.Value;
        }
    }
}
