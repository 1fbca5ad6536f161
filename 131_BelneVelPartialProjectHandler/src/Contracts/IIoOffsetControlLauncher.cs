/*
 * Contract for resolving I/O index offsets when signals from a catalog configuration are imported
 * into a project configuration. Conflicts exposes the signals found to be in conflict.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.Contracts
{
    public interface IIoOffsetControlLauncher
    {
        List<ISignal> Conflicts { get; }

        bool? ShowDialogIfAnySignals(IProjectsHandler projectConfig, IProjectsHandler catalogConfig, IDeviceController catalogController,
            IDeviceController projectController);
    }
}
