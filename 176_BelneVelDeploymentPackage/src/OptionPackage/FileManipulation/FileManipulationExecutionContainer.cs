using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using JetBrains.Annotations;

using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.DeploymentPackage.OptionPackage.FileManipulation
{
    /// <summary>
    /// This class provides the functionality to set <see cref="FileManipulationExecution"/> at <see cref="IDeviceController"/>
    /// </summary>
    public class FileManipulationExecutionContainer
    {
        /// <summary>
        /// The static instance.
        /// </summary>
        private static readonly Lazy<FileManipulationExecutionContainer> instance
            = new Lazy<FileManipulationExecutionContainer>();

        /// <summary>
        /// Get the static instance.
        /// </summary>
        public static FileManipulationExecutionContainer Instance => instance.Value;

        /// <summary>
        /// The <see cref="FileManipulationExecution"/>s.
        /// </summary>
        private readonly List<FileManipulationContainerItem> fileManipulations = new List<FileManipulationContainerItem>();

        /// <summary>
        /// Add <see cref="FileManipulationExecution"/> to the container.
        /// </summary>
        public void Add(
            [NotNull] FileManipulationExecution fileManipulationExecution,
            [NotNull] IDeviceController deviceController,
            [NotNull] IOptionDescription option)
        {
            // Items are only collected here; nothing reaches a controller until
            // SetFileManipulationExecutionsToDeviceController runs.
            this.fileManipulations.Add(
                new FileManipulationContainerItem(fileManipulationExecution, deviceController, option));
        }

        /// <summary>
        /// Remove all <see cref="FileManipulationExecution"/>s. 
        /// </summary>
        public void Clear()
        {
            this.fileManipulations.Clear();
        }

        /// <summary>
        /// Sets the collected <see cref="FileManipulationExecution"/>s to their <see cref="IDeviceController"/>s and clears the container.
        /// </summary>
        public void SetFileManipulationExecutionsToDeviceController()
        {
            // Check if any file manipulations are present
            if (!this.fileManipulations.Any())
            {
                // Nothing to do
                return;
            }

            // File manipulations need to be grouped.
            IEnumerable<IGrouping<Tuple<string, IDeviceController>, FileManipulationContainerItem>> groups =
                this.fileManipulations.GroupBy(x => Tuple.Create(x.Option.Identifier, x.DeviceController));

            // as many as the same instances are used in all iteration 1 instance is ok.
            var setFileManipulationExecutionsToDeviceControllerCommand = 
                (SetFileManipulationExecutionsToDeviceControllerCommand)null;

            // Grouping is by option identifier and device controller, so items of one option added
            // for different controllers fall into separate groups.
            foreach (IGrouping<Tuple<string, IDeviceController>, FileManipulationContainerItem> group in groups)
            {
                // All items of a group share the controller, so the first item's controller stands
                // for the group.
                IDeviceController deviceController = group
                    .Select(x => x.DeviceController)
                    .First();

                // A single command is built from the object store of the first group's controller
                // and reused for every later group, including groups for other controllers.
                if (setFileManipulationExecutionsToDeviceControllerCommand == null)
                {
                    setFileManipulationExecutionsToDeviceControllerCommand = 
                        new SetFileManipulationExecutionsToDeviceControllerCommand(deviceController.GetService<IObjectStore>());
                }

                // This is lazy and is enumerated by the command itself.
                IEnumerable<FileManipulationExecution> fileManipulationExecutions = group
                    .Select(x => x.FileManipulationExecution);

                // Items share the option identifier, so the first item's option stands for the
                // group.
                IOptionDescription option = group
                    .Select(x => x.Option)
                    .First();

                setFileManipulationExecutionsToDeviceControllerCommand.Execute(
                    fileManipulationExecutions,
                    option,
                    deviceController);

                // The log is written only after Execute returns, so if Execute throws, no success
                // is logged for that group.
                foreach (FileManipulationContainerItem fileManipulation in group)
                {
                    DebugLogger.WriteInfo(
                        "General",
                        "Project file '" + fileManipulation.FileManipulationExecution.FileManipulation.TargetFile +
                        "' has been manipulated.");
                }
            }

            // Clearing comes last, so if any group throws, all items, including groups already
            // executed, stay in the container and would run again on the next call.
            this.Clear();
        }

        /// <summary>
        /// <see cref="FileManipulationExecution"/> belongs to <see cref="IOptionDescription"/> and <see cref="IDeviceController"/>. 
        /// </summary>
        private sealed class FileManipulationContainerItem
        {
            /// <summary>
            /// Initializes a ne instance of <see langword="class" /> <see cref="FileManipulationContainerItem"/>
            /// </summary>
            public FileManipulationContainerItem(
                [NotNull] FileManipulationExecution fileManipulationExecution,
                [NotNull] IDeviceController deviceController,
                [NotNull] IOptionDescription option)
            {
                this.FileManipulationExecution = fileManipulationExecution ??
                                                 throw new ArgumentNullException(nameof(fileManipulationExecution));
                this.DeviceController = deviceController ?? throw new ArgumentNullException(nameof(deviceController));
                this.Option = option ?? throw new ArgumentNullException(nameof(option));
            }

            /// <summary>
            /// Gets the device controller
            /// </summary>
            public IDeviceController DeviceController { get; }

            /// <summary>
            /// Gets the file manipulation execution
            /// </summary>
            public FileManipulationExecution FileManipulationExecution { get; }

            /// <summary>
            /// Gets the option instance
            /// </summary>
            public IOptionDescription Option { get; }
        }
    }
}
