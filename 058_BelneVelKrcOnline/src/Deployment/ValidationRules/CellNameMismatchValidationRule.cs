/*
 * Compares the local cell's default name with the cell name reported by the one matched device,
 * and builds a cell-name conflict when they differ. Validate checks only when the list holds
 * exactly one entry. With zero or several entries, or with equal names, it returns null rather
 * than an empty list. Whether the user renamed the local cell decides which of the two rename
 * resolutions is the default.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Online;
using BelneVel.KrcOnline.Properties;
namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public class CellNameMismatchValidationRule : IValidationRule
    {
        private readonly IOnlineDevices onlineDevices;
        private readonly IDeviceWatcher deviceWatcher;
        private readonly ICell theCell;

        public CellNameMismatchValidationRule(IAtomsServices atomsServices, IOnlineDevices onlineDevices,
            IDeviceWatcher deviceWatcher)
        {
            theCell = atomsServices.TheCell;
            this.onlineDevices = onlineDevices;
            this.deviceWatcher = deviceWatcher;
        }

        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            // With two or more matched controllers there is no single remote cell name to compare
            // against, so no check runs.
            if (matchedController.Count == 1)
            {
                var remoteCellName = matchedController[0].Value.CellName;
                if (!theCell.DefaultName().Equals(remoteCellName))
                {
                    return new List<DeploymentConflict> {BuildConflictAndResolution(matchedController[0].Value)};
                }
            }

            return null;
        }

        private DeploymentConflict BuildConflictAndResolution(FullDeviceInfo deviceInfo)
        {
            // The number 10 is the value this rule passes to the conflict; the other rules pass
            // 20, 30 or 40, and some pass none.
            var deploymentConflict = new DeploymentConflict(
                Resources.CellNameConflictHeader, Resources.CellNameConflictDescription, 10,
                ConflictType.CellNameMismatch);
            // The flag makes exactly one resolution the default. If the user renamed the local
            // cell, the local name is pushed to the device by default. Otherwise the local cell
            // takes the remote name by default.
            var isRenamedByUser = theCell.GetIsRenamedByUserFlag();
            deploymentConflict.AddResolution(new RenameLocalCellResolution(deviceInfo, theCell)
                {IsDefault = !isRenamedByUser});
            deploymentConflict.AddResolution(
                new RenameOnlineCellResolution(deviceInfo, theCell.DefaultName(), deviceWatcher)
                    {IsDefault = isRenamedByUser});
            return deploymentConflict;
        }
    }
}
