/*
 * Four severities for wizard messages: Error, Warning, Info and Success.
 */
namespace BelneVel.Controls.Wizard.Contracts
{
    public enum Severity
    {
        Error,
        Warning,
        Info,
        Success
    }
}
