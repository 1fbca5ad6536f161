/*
 * Source and destination paths a sync action takes as parameters.
 */
namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
  public interface ISyncActionParameters
  {
    string SourcePath { get; }
    string DestinationPath { get; }
  }
}
