/*
 * Message box results, numbered like WPF MessageBoxResult; Ok aliases OK.
 */
namespace BelneVel.Editors.Common.Contracts
{
    public enum MessageResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
        Ok = OK
    }
}
