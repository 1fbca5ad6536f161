/*
 * Contract for building sync items: download items from modifications and target infos, upload
 * items from all and selected modifications.
 */
using System.Collections.Generic;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
  public interface ISyncItemFactory
  {
    IList<DownloadSyncItem> CreateDownloadSyncItems(ICollection<Modification> modifications, 
      IList<TargetInfo> targetInfos);
    IList<UploadSyncItem> CreateUploadSyncItems(ICollection<Modification> allModifications,
      ICollection<Modification> selectedModifications);
  }
}
