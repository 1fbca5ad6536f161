/*
 * Manages backup history: prepares into PreparationPath, commits, stores history and cleans up.
 */
using BelneVel.Atoms.Device;
using BelneVel.BackupManagerService.Configuration;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;
using BelneVel.Contracts.RestorePoints;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.BackupManagerService.Interfaces
{
    public interface IHistoryLogic
    {
        void StoreHistory();
        string Commit();
        string PreparationPath { get; }
        void Cleanup();
    }
}
