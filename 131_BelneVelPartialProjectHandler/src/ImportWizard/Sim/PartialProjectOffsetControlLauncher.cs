/*
 * Implements IIoOffsetControlLauncher for unattended imports. Instead of showing a dialog, it
 * applies the preset start indexes from DeviceImportParameters to an OffsetViewModel, validates
 * the result and imports. Absolute indexes from the parameters become offsets from the catalog's
 * first index of each signal type, and each matching group's new start index is shifted by that
 * amount. Errors always abort with an exception. Conflicts abort too unless overwriting is
 * allowed; otherwise the displaced signals are collected in Conflicts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.IoOffset.ConflictItem;
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.IoOffset.Enums;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.ImportWizard.Sim
{
    internal class PartialProjectOffsetControlLauncher : IIoOffsetControlLauncher
    {
        /// <summary>
        /// When false, any conflict found after shifting aborts the import.
        /// </summary>
        private readonly bool overwriteConflictingConnections;

        /// <summary>
        /// These hold absolute indexes until InitializeOffsets turns them into relative offsets.
        /// </summary>
        private int analogInputsOffset;
        private int analogOutputsOffset;
        private int digitalInputsOffset;
        private int digitalOutputsOffset;

        /// <summary>
        /// Indexes missing from the parameters become 0, which InitializeOffsets keeps as no shift.
        /// </summary>
        public PartialProjectOffsetControlLauncher(DeviceImportParameters importParameters)
        {
            overwriteConflictingConnections = importParameters.OverwriteConflictingConnections;

            digitalInputsOffset = importParameters.DigitalInputsIndex ?? 0;
            digitalOutputsOffset = importParameters.DigitalOutputsIndex ?? 0;
            analogInputsOffset = importParameters.AnalogInputsIndex ?? 0;
            analogOutputsOffset = importParameters.AnalogOutputsIndex ?? 0;

            Conflicts = new List<ISignal>();
        }

        public List<ISignal> Conflicts { get; }

        /// <summary>
        /// Returns true whenever it returns at all; every failure is raised as
        /// InvalidOperationException.
        /// </summary>
        public bool? ShowDialogIfAnySignals(IProjectsHandler projectConfig, IProjectsHandler catalogConfig, IDeviceController catalogController,
            IDeviceController projectController)
        {
            InitializeOffsets(catalogConfig);

            var offsetViewModel = new OffsetViewModel(projectConfig, catalogConfig, catalogController, projectController);

            foreach (var krcGroup in offsetViewModel.KrcGroups) {
                int offsetIndex;
                switch (krcGroup.ResourceListName) {
                    case PredefinedResourceList.AnalogInput:
                        offsetIndex = analogInputsOffset;
                        break;
                    case PredefinedResourceList.AnalogOutput:
                        offsetIndex = analogOutputsOffset;
                        break;
                    case PredefinedResourceList.DigitalInput:
                        offsetIndex = digitalInputsOffset;
                        break;
                    case PredefinedResourceList.DigitalOutput:
                        offsetIndex = digitalOutputsOffset;
                        break;
                    // Groups belonging to any other resource list keep their start index.
                    default:
                        continue;
                }

                // Example: a DigitalInputsIndex of 100 with a catalog FirstDiIndex of 1 gives an
                // offset of 99, so a digital input group whose new start index is 5 moves to 104.
                krcGroup.KrcStartIndexNew += offsetIndex;
            }

            offsetViewModel.ValidateCommand.Execute(null);

            // Errors abort whatever overwriteConflictingConnections says. The message appends the
            // text of each error-level conflict item, joined by new lines.
            if (offsetViewModel.HasErrors) {
                throw new InvalidOperationException("Connections cannot be imported! New indexes will be outside controller I/O range!" +
                    string.Join(Environment.NewLine, offsetViewModel.ConflictItems.Where(x => x.ErrorLevel == ErrorLevel.Error).
                        Select(x => x.ConflictMessage)));
            }

            // At this point HasConflictsOrErrors can only be true because of conflicts, since
            // errors have already thrown.
            if (offsetViewModel.HasConflictsOrErrors && !overwriteConflictingConnections) {
                throw new InvalidOperationException("Conflicts detected! Please use the offset parameters to reassign connections, or allow the importer to overwrite conflicting connections!");
            }

            // The connected signals of every conflict target are collected before Import runs. The
            // list accumulates across calls.
            offsetViewModel.ConflictItems.ForEach(x => Conflicts.AddRange(x.ConflictTargetSignals.Select(y => y.ConnectedSignal)));
            offsetViewModel.Import();

            return true;
        }

        /// <summary>
        /// Replaces each field with its offset from the catalog's first index of that type; values
        /// of 0 or below become 0, meaning no shift. Example: a DigitalOutputsIndex of 1 with a
        /// FirstDoIndex of 1 gives offset 0.
        /// </summary>
        private void InitializeOffsets(IProjectsHandler catalogConfig)
        {
            digitalInputsOffset = digitalInputsOffset <= 0 ? 0 : digitalInputsOffset - catalogConfig.FirstDiIndex;
            digitalOutputsOffset = digitalOutputsOffset <= 0 ? 0 : digitalOutputsOffset - catalogConfig.FirstDoIndex;
            analogInputsOffset = analogInputsOffset <= 0 ? 0 : analogInputsOffset - catalogConfig.FirstAiIndex;
            analogOutputsOffset = analogOutputsOffset <= 0 ? 0 : analogOutputsOffset - catalogConfig.FirstAoIndex;
        }
    }
}
