/*
 * Exposes partial project export and import to scripts as extensions on a scripting controller.
 * Each operation unwraps the IDeviceController and container and drives the handler's wizard-style
 * filter objects without a user interface. It advances their pages in a fixed order and then
 * finishes. The needed services are registered in a LifetimeContext only while the filter is
 * created. ScriptingOffsetControlLauncher replaces the interactive I/O offset dialog: it shifts
 * signal start indexes from DeviceImportParameters, fails on validation errors or unallowed
 * conflicts, and otherwise imports and records the conflicting connected signals.
 */
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.ExportWizard;
using BelneVel.PartialProjectHandler.ImportWizard;
using BelneVel.PartialProjectHandler.ImportWizard.Sim;
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.IoOffset.ConflictItem;
using BelneVel.PartialProjectHandler.IoOffset.Enums;
using BelneVel.PartialProjectHandler.Shared;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Landalia.WorkVisual.Scripting.PartialProject
{
    /// <summary>
    /// Registers the class as the script extension named "partialProject", with documentation
    /// resources matching the given pattern.
    /// </summary>
    [ScriptExtension(typeof(PartialProjectScriptingExtensions), ExtensionName = "partialProject")]
    [EmbeddedDocumentation("Landalia.WorkVisual.Scripting.Documentation.*", Priority = 10005)]
    public static class PartialProjectScriptingExtensions
    {
        /// <summary>
        /// Uses DeviceImportParameters.Default, so indexes are not shifted and conflicts make the
        /// import throw.
        /// </summary>
        public static void ImportPartialProject(this IScriptingController controller, string partialProjectFilePath)
        {
            controller.ImportPartialProject(partialProjectFilePath, DeviceImportParameters.Default);
        }

        /// <summary>
        /// Refuses to replace an existing export file.
        /// </summary>
        public static void ExportPartialProject(this IScriptingController controller, string partialProjectFilePath, string exportName)
        {
            controller.ExportPartialProject(partialProjectFilePath, exportName, false);
        }

        /// <summary>
        /// Writes exportName + ".wvps" into the partialProjectFilePath folder. For example, folder
        /// C:\out and name cell1 give C:\out\cell1.wvps.
        /// </summary>
        public static void ExportPartialProject(this IScriptingController controller, string partialProjectFilePath, string exportName, bool overwrite)
        {
            var deviceController = controller.GetOriginalObject<IDeviceController>();
            var container = controller.GetContainer();

            // The controller and its parent (as ICell, null when the parent is no ICell) are
            // registered only for this block, which covers the whole export.
            using (var lifetimeContext = new LifetimeContext(container as IExtendedContainer))
            {
                lifetimeContext.Register<IDeviceController>(deviceController);
                lifetimeContext.Register<ICell>(deviceController.Parent as ICell);
                var file = Path.Combine(partialProjectFilePath, exportName + ".wvps");
                if (File.Exists(file) && !overwrite)
                {
                    throw new IOException($"File already exists: {file}");
                }
                
                // An existing file is deleted before the export when overwrite is true; the check
                // above has already thrown when it is false.
                if(File.Exists(file) & overwrite)
                {
                    File.Delete(file);
                }

                // The three NextPage calls advance the export filter to its last page before
                // SetExportPathAndFinish; changing this count changes which page the finish runs
                // on.
                var filter = container.Create<PartialExportFilter>();
                filter.NextPage();
                filter.NextPage();
                filter.NextPage();
                filter.SetExportPathAndFinish(partialProjectFilePath, exportName);
            }
        }

        /// <summary>
        /// Imports every node of the partial project file into the controller, with I/O offsets and
        /// conflict handling taken from parameters.
        /// </summary>
        public static void ImportPartialProject(this IScriptingController controller, string partialProjectFilePath, DeviceImportParameters parameters)
        {
            var deviceController = controller.GetOriginalObject<IDeviceController>();
            var container = controller.GetContainer();
            ImportPartialProjectFilter filter = null;

            try
            {
                // The importer is created before the lifetime context, gets the scripting launcher
                // in place of the dialog, and is then registered with the controller while the
                // filter is created.
                var importer = container.Create<PartialProjectIntoProjectImporter>();
                importer.OffsetControlLauncher = new ScriptingOffsetControlLauncher(parameters);

                using (var lifetimeContext = new LifetimeContext(container as IExtendedContainer))
                {
                    lifetimeContext.Register<IDeviceController>(deviceController);
                    lifetimeContext.Register<IPartialProjectImporter>(importer);
                    filter = container.Create<ImportPartialProjectFilter>();
                }

                // Controller and file are set before paging; the two NextPage calls reach the node
                // selection, and every node is checked so the whole project is imported.
                filter.SelectedController = deviceController;
                filter.FileName = partialProjectFilePath;
                filter.NextPage();
                filter.NextPage();
                foreach (var node in filter.Nodes)
                {
                    node.Checked = true;
                }
                filter.Finish();
            }
            finally
            {
                // Runs whether Finish succeeded or threw; filter is null only if creation failed
                // before assignment.
                filter?.Close();
            }
        }

        /// <summary>
        /// Imports the fieldbus configuration of a partial project and returns the filter's
        /// PartialProjectResult.
        /// </summary>
        public static PartialProjectResult ImportPartialProjectToSim(this IScriptingController controller, string partialProjectFilePath, DeviceImportParameters parameters)
        {
            var deviceController = controller.GetOriginalObject<IDeviceController>();
            var container = controller.GetContainer();
            ImportFieldbusConfigFromPartialProject filter;
            // The importer is always created, but it is used only when parameters is not null.
            var importer = container.Create<PartialProjectIntoProjectImporter>();

            // With null parameters no scripting launcher is set and the importer is not
            // registered, so the filter imports with the default import parameters.
            if(parameters != null)
            {
                importer.OffsetControlLauncher = new ScriptingOffsetControlLauncher(parameters);
            }

            using (var lifetimeContext = new LifetimeContext(container as IExtendedContainer))
            {
                lifetimeContext.Register<IDeviceController>(deviceController);
                if(parameters != null)
                {
                    lifetimeContext.Register<IPartialProjectImporter>(importer);
                }
                filter = container.Create<ImportFieldbusConfigFromPartialProject>();
            }

            return filter.Import(partialProjectFilePath);
        }
    }

    /// <summary>
    /// Non-interactive IIoOffsetControlLauncher that applies offsets from DeviceImportParameters
    /// instead of asking the user.
    /// </summary>
    internal class ScriptingOffsetControlLauncher : IIoOffsetControlLauncher
    {
        private readonly bool overwriteConflictingConnections;

        /// <summary>
        /// Hold requested first indexes until InitializeOffsets turns them into offsets; a null
        /// parameter becomes 0.
        /// </summary>
        private int digitalInputsOffset;
        private int digitalOutputsOffset;
        private int analogInputsOffset;
        private int analogOutputsOffset;

        public ScriptingOffsetControlLauncher(DeviceImportParameters importParameters)
        {
            overwriteConflictingConnections = importParameters.OverwriteConflictingConnections;
            digitalInputsOffset = importParameters.DigitalInputsIndex.GetValueOrDefault();
            digitalOutputsOffset = importParameters.DigitalOutputsIndex.GetValueOrDefault();
            analogInputsOffset = importParameters.AnalogInputsIndex.GetValueOrDefault();
            analogOutputsOffset = importParameters.AnalogOutputsIndex.GetValueOrDefault();
            Conflicts = new List<ISignal>();
        }

        /// <summary>
        /// Accumulates the connected signals of conflict targets over every ShowDialogIfAnySignals
        /// call on this instance.
        /// </summary>
        public List<ISignal> Conflicts { get; }

        /// <summary>
        /// Shows no dialog. It shifts matching groups, validates, throws InvalidOperationException
        /// on errors or on conflicts when overwriting is off, and otherwise records conflicts,
        /// imports and returns true.
        /// </summary>
        public bool? ShowDialogIfAnySignals(
            IProjectsHandler projectConfig,
            IProjectsHandler catalogConfig,
            IDeviceController catalogController,
            IDeviceController projectController)
        {
            InitializeOffsets(catalogConfig);
            var viewModel = new OffsetViewModel(projectConfig, catalogConfig, catalogController, projectController);

            foreach (var krcGroup in viewModel.KrcGroups)
            {
                int offset;
                // Only the four hardware analog and digital resource lists are shifted; any other
                // group keeps its start index.
                switch (krcGroup.ResourceListName)
                {
                    case PredefinedResourceList.HwAnalogInput:
                        offset = analogInputsOffset;
                        break;
                    case PredefinedResourceList.HwAnalogOutput:
                        offset = analogOutputsOffset;
                        break;
                    case PredefinedResourceList.HwDigitalInput:
                        offset = digitalInputsOffset;
                        break;
                    case PredefinedResourceList.HwDigitalOutput:
                        offset = digitalOutputsOffset;
                        break;
                    default:
                        continue;
                }

                // For example, a requested digital input index of 100 with FirstDiIndex 1 gives
                // offset 99, so a group starting at 1 moves to 100.
                krcGroup.KrcStartIndexNew += offset;
            }

            // Validation must run before HasErrors and ConflictItems are read.
            viewModel.ValidateCommand.Execute(null);
            if (viewModel.HasErrors)
            {
                throw new System.InvalidOperationException("Connections cannot be imported! New indexes will be outside controller I/O range!" +
                    string.Join(global::System.Environment.NewLine,
                        viewModel.ConflictItems
                            .Where(x => x.ErrorLevel == ErrorLevel.Error)
                            .Select(x => x.ConflictMessage)));
            }

            // Conflicts alone are accepted only when OverwriteConflictingConnections is true;
            // errors were rejected above either way.
            if (viewModel.HasConflictsOrErrors && !overwriteConflictingConnections)
            {
                throw new System
                    .InvalidOperationException($"Conflicts detected! Please use the offset parameters to reassign connections, or allow the importer to overwrite conflicting connections!");
            }

            // Conflicts are recorded before Import, so the list reflects the state found by
            // validation.
            viewModel.ConflictItems.ForEach(x =>
            {
                Conflicts.AddRange(x.ConflictTargetSignals.Select(y => y.ConnectedSignal));
            });

            viewModel.Import();
            return true;
        }

        private void InitializeOffsets(IProjectsHandler catalogConfig)
        {
            // A value of zero or less means no shift; otherwise the catalog's first index is
            // subtracted, so the group's first signal lands on the requested index.
            digitalInputsOffset = digitalInputsOffset <= 0 ? 0 : digitalInputsOffset - catalogConfig.FirstDiIndex;
            digitalOutputsOffset = digitalOutputsOffset <= 0 ? 0 : digitalOutputsOffset - catalogConfig.FirstDoIndex;
            analogInputsOffset = analogInputsOffset <= 0 ? 0 : analogInputsOffset - catalogConfig.FirstAiIndex;
            analogOutputsOffset = analogOutputsOffset <= 0 ? 0 : analogOutputsOffset - catalogConfig.FirstAoIndex;
        }
    }
}
