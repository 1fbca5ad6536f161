/*
 * KrlException subtype that adds nothing but its type, so callers can catch it on its own. Each
 * constructor forwards to the matching base constructor and keeps that constructor's -1 position
 * or zero length defaults.
 */
namespace BelneVel.Krl2.ErrorHandling
{
    internal class ModelTransformerException : KrlException
    {
        public ModelTransformerException(string fileName, string message)
            : base(fileName, message)
        {

        }

        public ModelTransformerException(string fileName, string message, int line, int column)
            : base(fileName, message, line, column)
        {

        }

        public ModelTransformerException(string fileName, string message, int line, int column, int length)
            : base(fileName, message, line, column, length)
        {

        }
    }
}
