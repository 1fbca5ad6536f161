/*
 * Decides whether an option operation on a KRC controller is a reinstallation by combining two
 * recognizers. One checks user-file history, and the other checks file and file-manipulation
 * history. The constructor builds both, giving the KRC manipulation history manager to the
 * user-files recognizer and the other manager to the general one. The check asks the user-files
 * recognizer first and consults the general one only when the first returns false.
 */
using Syritia.ObjectStore;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public class OptionReinstallKrcRecognizer : IOptionReinstallRecognizer
    {
        private readonly OptionReinstallRecognizer optionReinstallRecognizer;
        private readonly OptionReinstallUserFilesRecognizer optionReinstallUserFilesRecognizer;

        public OptionReinstallKrcRecognizer(IUserFilesHistoryManagerFactory userFilesHistoryManagerFactory, IFileHistoryManager fileHistoryManager, IFileManipulationHistoryManager fileManipulationHistoryManager, IFileManipulationHistoryManager fileManipulationHistoryKrcManager)
        {
            this.optionReinstallUserFilesRecognizer = new OptionReinstallUserFilesRecognizer(userFilesHistoryManagerFactory, fileManipulationHistoryKrcManager);
            this.optionReinstallRecognizer = new OptionReinstallRecognizer(fileHistoryManager, fileManipulationHistoryManager);
        }

        public bool IsReinstallationOperation(IOptionDescription selectedOption, IObjectStore projectObjectStore, IDeviceController deviceController)
        {
            return this.optionReinstallUserFilesRecognizer.IsReinstallationOperation(selectedOption, projectObjectStore, deviceController)
                || this.optionReinstallRecognizer.IsReinstallationOperation(selectedOption, projectObjectStore, deviceController);
        }
    }
}
