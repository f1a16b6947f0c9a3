/*
 * Holds the application filter, GUI status and license progress values; in each enum the first
 * member is zero and so is the default.
 */
namespace Brimeto.AuthAPI
{
    public enum ApplicationFilter
    {
        All,
        BIM,
        CAD        
    }
    

    public enum ApplicationGUIStatus
    {
        Checking,
        FreeApp,
        /// <summary>
        /// The explicit 3 leaves 2 unnamed, so Trial, Licensed, GetInTouch and AppNeedsUpdate take
        /// the values 4 to 7.
        /// </summary>
        Unlicensed = 3,
        Trial,
        Licensed,
        GetInTouch,
        AppNeedsUpdate        
    }
    public enum LicenseProgressStatus
    {
        GetInTouch,
        UseNumber,
        Slice
    }
}
