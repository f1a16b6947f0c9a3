using System;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.AuthAPI;
using Brimeto.AuthAPI.View;
using Brimeto.Ribbon.Resources;

namespace TordeLin
{
    /// <summary>
    /// A licence-checked command: runs its model through its view only while the app's lease may be used
    /// </summary>
    public abstract class AbstractCommand<TModel, TView> : IExternalCommand
        where TModel : NORRALINModel, new()
        where TView : ICMLView<TModel>, new()
    {
        public abstract LeaseManager GetAppInfo();

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            LeaseState state;
            try
            {
                LeaseManager leaseManager = GetAppInfo();
                // The check awaits web requests: run it off Revit's UI thread, so that no continuation waits for the blocked thread
                state = Task.Run(() => leaseManager.CheckLicense()).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                // a licence that cannot be checked is no licence
                state = LeaseState.NoAuth;
            }
            if (!state.MayUse)
            {
                // Revit shows the message of a failed command to the user
                message = LocalisedTexts.LicenseCheckMsg;
                return Result.Failed;
            }

            var model = new TModel();
            var view = new TView { Model = model, DataContext = model };
            if (view.IsModal) view.ShowDialog();
            else view.Show();
            if (!view.ContinueExecution) return Result.Cancelled;

            return model.Process(commandData, ref message, elements);
        }
    }
}
