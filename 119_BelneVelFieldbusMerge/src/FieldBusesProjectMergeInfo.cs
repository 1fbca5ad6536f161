/*
 * Bundles everything one merge needs: the storage handler, both device controllers, their FDT
 * containers and the target's extracted project folder. Disposing the bundle disposes both
 * containers together.
 */
#region Using Directives

using System;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;

#endregion Using Directives

namespace BelneVel.FieldbusMerge
{
    class FieldBusesProjectMergeInfo : IMergeContainerPair, IDisposable
    {
        public FieldBusesProjectMergeInfo(IStorageHandler storageHandler, IDeviceController targetController, ISyritiaFdtContainer targetFdtContainer, IDeviceController sourceController, ISyritiaFdtContainer sourceFdtContainer, ProjectFolder pathToTargetProject)
        {
            this.StorageHandler = storageHandler;
            this.TargetFdtContainer = targetFdtContainer;
            this.SourceFdtContainer = sourceFdtContainer;
            this.PathToTargetProject = pathToTargetProject;
            this.TargetController = targetController;
            this.SourceController = sourceController;
        }

        public ProjectFolder PathToTargetProject { get; }

        public ISyritiaFdtContainer SourceFdtContainer { get; set; }

        public IDeviceController SourceController { get; }

        public IStorageHandler StorageHandler { get; }

        /// <summary>
        /// Only derived types can replace the target container, while the source container can be
        /// set from outside.
        /// </summary>
        public ISyritiaFdtContainer TargetFdtContainer { get; protected set; }

        public IDeviceController TargetController { get; }

        /// <summary>
        /// Disposes whichever containers are set at that moment, including any assigned after
        /// construction, and skips a null one.
        /// </summary>
        public void Dispose()
        {
            this.SourceFdtContainer?.Dispose();
            this.TargetFdtContainer?.Dispose();
        }
    }
}
