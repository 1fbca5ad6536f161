/*
 * Severity levels; Error is 0, so it is the default value.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public enum SeverityStates
    {
        Error = 0,
        Warning = 1,
        Information = 2
    }
}
