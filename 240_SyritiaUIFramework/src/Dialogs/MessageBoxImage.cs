/*
 * Icons for a message box; aliases share a value, so they compare equal.
 */
namespace Syritia.UIFramework.Dialogs
{
    public enum MessageBoxImage
    {
        None = 0,
        Error = 16,
        Hand = Error,
        Stop = Error,
        Question = 32,
        Exclamation = 48,
        Warning = Exclamation,
        Asterisk = 64,
        Information = Asterisk,
    }
}
