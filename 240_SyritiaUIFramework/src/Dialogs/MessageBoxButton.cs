/*
 * Button sets for a message box; Ok is an alias of OK.
 */
namespace Syritia.UIFramework.Dialogs
{
    public enum MessageBoxButton
    {
        OK = 0,
        Ok = OK,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4,
    }
}
