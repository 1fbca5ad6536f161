/*
 * Exception for a failed Multiprog export that carries an untyped, settable Problems object
 * alongside the message.
 */
namespace BelneVel.SignalConnection.Common
{
    public class MultiprogExportFailedException : System.Exception
    {
        public object Problems { get; set; }

        public MultiprogExportFailedException(string message, object problems) : base(message)
        {
            this.Problems = problems;
        }
    }
}
