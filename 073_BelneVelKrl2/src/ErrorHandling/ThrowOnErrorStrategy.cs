/*
 * Error strategy that stops at the first reported error: a message becomes a KrlParserException
 * and an exception is rethrown. This happens after the base class has already counted and stored
 * the error.
 */
using BelneVel.Krl2.Messenger;

namespace BelneVel.Krl2.ErrorHandling
{
    public class ThrowOnErrorStrategy : ErrorStrategy
    {
        protected override void Handle(ErrorSource errorSource, string filePath, Message message)
        {
            throw new KrlParserException(errorSource, message);
        }

        protected override void Handle(ErrorSource errorSource, string filePath, System.Exception exception)
        {
            throw exception;
        }

        protected override void ResetOverride(string filePath)
        {

        }
    }
}
