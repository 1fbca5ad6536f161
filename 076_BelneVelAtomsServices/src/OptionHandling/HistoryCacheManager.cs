namespace BelneVel.AtomsServices.OptionHandling
{
    using System.Linq;
    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations;

    /// <summary>
    /// Backs up the file histories and file manipulation histories of a controller before an option
    /// installation and puts them back when the installation fails.
    /// </summary>
    internal class HistoryCacheManager
    {
        private readonly IFileHistoryManager fileHistoryManager;

        private readonly IFileManipulationHistoryManager fileManipulationHistoryManager;

        public HistoryCacheManager(IFileHistoryManager fileHistoryManager, IFileManipulationHistoryManager fileManipulationHistoryManager)
        {
            this.fileHistoryManager = fileHistoryManager;
            this.fileManipulationHistoryManager = fileManipulationHistoryManager;
        }

        /// <summary>
        /// Copies the history files into <paramref name="workingDirectory"/> and keeps the history lists.
        /// </summary>
        public HistoryCache BackupHistories(string workingDirectory, IObjectStore objectStore, IDeviceController deviceController)
        {
            var fileHistories = this.fileHistoryManager.BackupFilesOfFileHistories(deviceController, objectStore, workingDirectory);
            var fileManipulationHistories = this.fileManipulationHistoryManager.GetFileManipulationHistories(deviceController);
            return new HistoryCache(workingDirectory, fileHistories, fileManipulationHistories);
        }

        /// <summary>
        /// Writes the backed up file manipulation histories and history files back to the controller.
        /// </summary>
        public void RestoreHistory(HistoryCache cache, IObjectStore objectStore, IDeviceController deviceController)
        {
            this.fileManipulationHistoryManager.SaveFileManipulationHistories(deviceController, cache.FileManipulationHistories.ToList());
            this.fileHistoryManager.RestoreFilesOfFileHistories(cache.WorkingDirectory, deviceController, objectStore);
        }
    }
}
