/*
 * Decides whether installing a selected option counts as a reinstallation by looking for traces
 * the option left on the controller. File histories for the option are checked first, and any hit
 * ends the check at once. Otherwise the file manipulation histories for the option are searched
 * for one whose recorded version text equals the option's normalized minimum version. Both history
 * managers arrive through the constructor and are only read.
 */
namespace BelneVel.AtomsServices.OptionHandling
{
    using System.Linq;

    using Syritia.ObjectStore;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations;
    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// An option not on the controller is a reinstallation when the controller still keeps file histories or file
    /// manipulation histories of the same option version.
    /// </summary>
    public class OptionReinstallRecognizer : IOptionReinstallRecognizer
    {
        private readonly IFileHistoryManager fileHistoryManager;
        private readonly IFileManipulationHistoryManager fileManipulationHistoryManager;

        public OptionReinstallRecognizer(IFileHistoryManager fileHistoryManager, IFileManipulationHistoryManager fileManipulationHistoryManager)
        {
            this.fileHistoryManager = fileHistoryManager;
            this.fileManipulationHistoryManager = fileManipulationHistoryManager;
        }

        public bool IsReinstallationOperation(IOptionDescription selectedOption, IObjectStore projectObjectStore, IDeviceController deviceController)
        {
            if (this.fileHistoryManager.GetFileHistories(deviceController, projectObjectStore, new FileHistoryOptionFilter(selectedOption)).Any())
            {
                return true;
            }

            // The version is normalized before it becomes text because the match below is a plain
            // string comparison, which only succeeds when both sides have exactly the same form.
            var optionVersion = selectedOption.MinVersion.NormalizeVersion().ToString();
            var fileManipulationHistories = this.fileManipulationHistoryManager.GetFileManipulationHistories(deviceController, new FileManipulationHistoryOptionFilter(selectedOption));
            // A null result from the manager counts as no history, so the answer is false rather
            // than an exception.
            return fileManipulationHistories != null && fileManipulationHistories.Any(history => history.OptionVersion == optionVersion);
        }
    }
}
