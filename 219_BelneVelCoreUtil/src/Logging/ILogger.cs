/*
 * Writes plain messages at error, information or warning level.
 */
namespace BelneVel.CoreUtil.Logging
{
    public interface ILogger
    {
        void WriteError(string message);

        void WriteInfo(string message);

        void WriteWarning(string message);
    }
}
