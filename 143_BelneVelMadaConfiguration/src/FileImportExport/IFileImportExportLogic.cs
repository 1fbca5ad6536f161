using Syritia.Archive;
using BelneVel.Atoms.Device;
using System.IO;

namespace BelneVel.MadaConfiguration.FileImportExport
{
    /// <summary>
    /// Moves controller files between an archive and a directory. The shorter Export and Import
    /// overloads leave out the optional flags, so their default values come from the
    /// implementation. Import can also include the system directory when asked to.
    /// </summary>
    public interface IFileImportExportLogic
    {
        /// <summary>
        ///     Gets the root archive folders for a given controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>An array of archive folders.</returns>
        IArchiveFolder[] GetRootFolders(IDeviceController controller);

        /// <summary>
        ///     Gets the archive files which are in the root folder  for a given controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>An array of archive files.</returns>
        IArchiveFile[] GetRootFiles(IDeviceController controller);

        /// <summary>
        ///     Exports the prepared files of a robot controller.
        /// </summary>
        /// <param name="deviceController">The robot controller which generates the files.</param>
        /// <param name="exportDirectory">The export directory which contains the prepared files.</param>
        void Export(IDeviceController deviceController, DirectoryInfo exportDirectory);

        /// <summary>
        ///     Exports the prepared files of a robot controller.
        /// </summary>
        /// <param name="deviceController">The robot controller which generates the files.</param>
        /// <param name="exportDirectory">The export directory which contains the prepared files.</param>       
        /// <param name="includeDefaultFiles">A flag whether default files should be included to export or not.</param> 
        void Export(IDeviceController deviceController, DirectoryInfo exportDirectory, bool includeDefaultFiles);

        /// <summary>
        ///     Exports the prepared files of a robot controller.
        /// </summary>
        /// <param name="deviceController">The robot controller which generates the files.</param>
        /// <param name="exportDirectory">The export directory which contains the prepared files.</param>       
        /// <param name="includeDefaultFiles">A flag whether default files should be included to export or not.</param>   
        /// <param name="includeSchemaFiles">A flag whether schema files should be included to export or not.</param>   
        void Export(IDeviceController deviceController, DirectoryInfo exportDirectory, bool includeDefaultFiles, bool includeSchemaFiles);

        /// <summary>
        ///     Imports the prepared files for a robot controller.
        /// </summary>
        /// <param name="deviceController">The robot controller which accepts the imported files.</param>
        /// <param name="importDirectory">The import directory which contains the prepared files.</param>
        void Import(IDeviceController deviceController, DirectoryInfo importDirectory);
        /// <summary>
        ///     Imports the prepared files for a robot controller.
        /// </summary>
        /// <param name="deviceController">The robot controller which accepts the imported files.</param>
        /// <param name="importDirectory">The import directory which contains the prepared files.</param>
        /// <param name="importSystemDirectory">A flag whether SOPS folder should be included to import or not.</param>   
        void Import(IDeviceController deviceController, DirectoryInfo importDirectory, bool importSystemDirectory);
    }
}
