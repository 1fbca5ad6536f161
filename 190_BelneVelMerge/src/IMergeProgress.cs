/*
 * Receives a text describing the current progress of the merge.
 */
namespace BelneVel.Merge
{
    public interface IMergeProgress
    {
        void Update(string progressText);
    }
}
