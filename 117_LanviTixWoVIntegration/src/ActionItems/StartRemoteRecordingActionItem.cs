/*
 * Holds a parameterless Execute method that has an empty body.
 */
namespace LanviTix.WoVIntegration.ActionItems
{
    public class StartRemoteRecordingActionItem
    {
        public void Execute()
        { }
    }
}
