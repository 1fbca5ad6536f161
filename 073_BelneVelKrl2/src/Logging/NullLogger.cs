using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Logging
{
    /// <summary>
    /// A logger with every level disabled: nothing is written.
    /// </summary>
    public class NullLogger : DelegateLogger
    {
    }
}
