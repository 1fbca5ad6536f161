/*
 * Receives merge messages at three severities: error, information and warning.
 */
namespace BelneVel.Merge
{
    public interface IMergeContextNotification
    {
        void Error(string message);

        void Information(string message);

        void Warning(string message);
    }
}
