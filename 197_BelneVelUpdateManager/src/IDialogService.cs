/*
 * Groups the dialogs for adding a target, importing target connections from a file, and importing
 * a distribution as bundle info, plus a message box. The two import dialog contracts are declared
 * here as well.
 */
using Syritia.UIFramework.Dialogs;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Persistence.Data;
using System.Collections.Generic;

namespace BelneVel.UpdateManager
{
    public interface IDialogService
    {
        IAddTargetDialog AddTargetDialog { get; }

        IImportFileDialog ImportFileDialog { get; }

        IMessageBox MessageBox { get; }
        
        IImportDistributionDialog ImportDistributionDialog { get; }
    }
    
    public interface IImportFileDialog
    {
        bool TryGetConnectionInfos(out ICollection<TargetConnectionInfo> connectionInfos);
    }

    public interface IImportDistributionDialog
    {
        BundleInfo ImportBundle();
    }
}
