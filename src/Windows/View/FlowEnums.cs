/*
 * Holds the step values for the login, report and trial flows.
 */
namespace Brimeto.AuthAPI.View
{
    public enum LoginFlowState
    {
        Processing,
        Email,
        Token,
        Finished
    }

    public enum ReportFlowState
    {
        Step1Email,
        Step2Message,
        Step3ThankYou,
        /// <summary>
        /// Processing is the last value here (3), while LoginFlowState and TrialFlowState put
        /// Processing at 0, so this enum's default is Step1Email.
        /// </summary>
        Processing
    }

    public enum TrialFlowState
    {
        Processing,
        Available,
        Active,
        NotAvailable
    }
}
