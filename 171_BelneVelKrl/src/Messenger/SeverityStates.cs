/*
 * Message severities with implicit values Warning = 0, Information = 1 and Error = 2.
 */
namespace BelneVel.Krl.Messenger
{
    public enum SeverityStates
    {
        Warning,

        Information,

        Error
    }
}
