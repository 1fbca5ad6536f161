/*
 * Writes each controller's files into its own subfolder of ExportDirectory, named after the
 * controller's display name. When the context has a device controller, only that one is exported.
 * Otherwise the action falls back to every controller of the cell in the context. Both Include
 * flags are passed unchanged to the import/export logic for each controller.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using Landalia.Projector.ActionsCore;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.FileImportExport;

namespace Landalia.Projector.Actions.Actions
{
    /// <summary>
    /// Exports the files from the given <see cref="IDeviceController"/>s to the export directory.
    /// </summary>
    internal class ExportFilesAction : IExportFilesAction, IGeneratorAction
    {
        public ExportFilesAction([NotNull] IFileImportExportLogic fileImportExportLogic)
        {
            if (fileImportExportLogic == null)
            {
                throw new ArgumentNullException(nameof(fileImportExportLogic));
            }

            this.fileImportExportLogic = fileImportExportLogic;
        }

        public string ExportDirectory { get; set; }

        public bool IncludeDefaultFiles { get; set; }

        public bool IncludeSchemaFiles { get; set; }

        /// <inheritdoc />
        public void Execute(IGenerationContext context)
        {
            // Only null is rejected; an empty string passes, and Path.Combine then yields a path
            // made of just the controller name.
            if (ExportDirectory == null)
            {
                throw new GeneratorActionException($"The export directory must not be null.");
            }

            var deviceController = context.Get<IDeviceController>();
            if (deviceController != null)
            {
                ExportController(deviceController);
            }
            else
            {
                // Fallback used when no single controller is set: all controllers of the context's
                // cell are exported one after another.
                var world = context.Get<BelneVel.Atoms.ICell>();
                foreach (var controller in world.DeviceControllers)
                {
                    ExportController(controller);
                }
            }
        }

        /// <summary>
        /// Only builds the DirectoryInfo and creates nothing on disk; for example, ExportDirectory
        /// Out and controller Robot1 give Out\Robot1 on Windows.
        /// </summary>
        private DirectoryInfo CreateControllerDirectory(string exportDirectory, IDeviceController deviceController)
        {
            var path = Path.Combine(exportDirectory, deviceController.DisplayName);
            return new DirectoryInfo(path);
        }

        private void ExportController(IDeviceController controller)
        {
            var controllerDirectory = CreateControllerDirectory(ExportDirectory, controller);
            fileImportExportLogic.Export(controller, controllerDirectory, IncludeDefaultFiles, IncludeSchemaFiles);
        }

        private readonly IFileImportExportLogic fileImportExportLogic;
    }
}
