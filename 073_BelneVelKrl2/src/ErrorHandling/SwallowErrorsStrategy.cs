/*
 * Error strategy that writes each reported message or exception text to Trace and carries on.
 * Processing is not stopped, and the base class still counts and stores every error; Reset has
 * nothing extra to clear.
 */
using System.Diagnostics;
using BelneVel.Krl2.Messenger;

namespace BelneVel.Krl2.ErrorHandling
{
    public class SwallowErrorsStrategy : ErrorStrategy
    {
        protected override void Handle(ErrorSource errorSource, string filePath, Message message)
        {
            Trace.WriteLine(message.Text);
        }

        protected override void Handle(ErrorSource errorSource, string filePath, System.Exception exception)
        {
            Trace.WriteLine(exception.Message);
        }

        protected override void ResetOverride(string filePath)
        {

        }
    }
}
