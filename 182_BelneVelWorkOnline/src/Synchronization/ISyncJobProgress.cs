/*
 * Callbacks a sync job uses to report progress, conflicts and created items.
 */
namespace BelneVel.WorkOnline.Synchronization
{
  public interface ISyncJobProgress
  {
    void ProgressChanged(int precentage, string message);
    void ConflictDetected(SyncItem syncItem);
    void ItemCreated(SyncItem syncItem);
  }
}
