/*
 * Error strategy whose hooks do nothing, so reported errors are only counted and stored by the
 * base ErrorStrategy, with no tracing or throwing.
 */
using BelneVel.Krl2.Messenger;

namespace BelneVel.Krl2.ErrorHandling
{
    public class DefaultErrorStrategy : ErrorStrategy
    {
        protected override void Handle(ErrorSource errorSource, string filePath, Message message)
        {

        }

        protected override void Handle(ErrorSource errorSource, string filePath, System.Exception exception)
        {

        }

        protected override void ResetOverride(string filePath)
        {

        }
    }
}
