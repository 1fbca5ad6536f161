/*
 * Results a message box can report, one per button, plus None.
 */
namespace Syritia.UIFramework.Dialogs
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
    }
}
