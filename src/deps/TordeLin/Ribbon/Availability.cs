using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace TordeLin.Availability
{
    /// <summary>
    /// The command is available while a document is open
    /// </summary>
    public class AnyDocOpen : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return applicationData.ActiveUIDocument != null;
        }
    }
}
