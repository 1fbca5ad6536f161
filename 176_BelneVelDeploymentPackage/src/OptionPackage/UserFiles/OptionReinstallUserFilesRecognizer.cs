/*
 * Decides whether installing an option counts as a reinstallation by checking two sources in
 * order. First, it reads the reinstall backup for the option's display name, through a history
 * manager made for an installation action. If that backup's version equals the option's normalized
 * minimum version and the backup lists at least one file, the answer is yes. Otherwise it asks the
 * file manipulation history manager for the controller's histories filtered to this option. It
 * answers yes if any of them carries that same version string.
 */
using System.Linq;

using Syritia.ObjectStore;

using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public class OptionReinstallUserFilesRecognizer : IOptionReinstallRecognizer
    {
        private readonly IUserFilesHistoryManagerFactory userFilesHistoryManagerFactory;
        private readonly IFileManipulationHistoryManager fileManipulationHistoryManager;

        public OptionReinstallUserFilesRecognizer(IUserFilesHistoryManagerFactory userFilesHistoryManagerFactory, IFileManipulationHistoryManager fileManipulationHistoryManager)
        {
            this.userFilesHistoryManagerFactory = userFilesHistoryManagerFactory;
            this.fileManipulationHistoryManager = fileManipulationHistoryManager;
        }

        public bool IsReinstallationOperation(IOptionDescription selectedOption, IObjectStore projectObjectStore, IDeviceController deviceController)
        {
            // With the real manager, this reads ~backup.xml from the option's REINST folder and
            // gets empty metadata when the file is absent.
            var reinstallBackups = userFilesHistoryManagerFactory.CreateInstance(selectedOption, InstallationAction.Installation)
                .GetHistories(selectedOption.DisplayName, UserFilesHistoryType.Reinstall);

            // All three conditions must hold, and the null test short-circuits first. The versions
            // are compared as exact strings, so the stored OptionVersion must be in the same
            // normalized form that NormalizeVersion().ToString() produces.
            if (reinstallBackups != null && reinstallBackups.OptionVersion == selectedOption.MinVersion.NormalizeVersion().ToString() && reinstallBackups.FileHistoryFileMappings.Any())
            {
                return true;
            }

            // Reached only when the reinstall backup did not match, so a matching backup never
            // triggers this controller query.
            var fileManipulationHistories = fileManipulationHistoryManager.GetFileManipulationHistories(deviceController, new FileManipulationHistoryOptionFilter(selectedOption));

            // A null result and an empty sequence both fall through to false.
            if (fileManipulationHistories != null && fileManipulationHistories.Any(fileManipulationHistory => fileManipulationHistory.OptionVersion == selectedOption.MinVersion.NormalizeVersion().ToString()))
            {
                return true;
            }

            return false;
        }
    }
}
