/*
 * Asks the user to confirm a data reset and returns the answer.
 */
namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    public interface IDataResetConfirmationMessageBox
    {
        bool UserAcceptsDataReset();
    }
}
