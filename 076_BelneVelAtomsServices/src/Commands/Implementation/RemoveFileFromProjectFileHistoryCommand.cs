using System;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    /// <summary>
    /// Removes one file history entry from either a device controller or a named domain object,
    /// whichever Execute overload was used.
    /// </summary>
    public class RemoveFileFromProjectFileHistoryCommand : CommandBase, IRemoveFileFromProjectFileHistoryCommand
    {
        #region fields
        private IDeviceController deviceController;
        private INamedDomainObject directTarget;
        private readonly IFileHistoryManager fileHistoryManager;
        private FileHistory fileHistoryToRemove;
        #endregion

        #region constructors
        public RemoveFileFromProjectFileHistoryCommand(IObjectStore objectStore, [NotNull] IFileHistoryManager fileHistoryManager)
            : base(objectStore)
        {
            if (fileHistoryManager == null)
            {
                throw new ArgumentNullException("fileHistoryManager");
            }
            this.fileHistoryManager = fileHistoryManager;
        }
        #endregion

        /// <summary>
        /// Gets the name of the command. It is unique.
        /// </summary>
        public override string CommandName
        {
            get { return "RemoveFileFromProjectFileHistoryCommand"; }
        }

        /// <summary>
        /// Executes the command with the given parameters.
        /// </summary>
        /// <param name="fileHistoryToRemove">The file history to be removed.</param>
        /// <param name="deviceController">The device controller.</param>
        public void Execute(FileHistory fileHistoryToRemove, IDeviceController deviceController)
        {
            // A null entry makes the call a no-op: no exception and no command run.
            if (fileHistoryToRemove == null)
            {
                return;
            }

            this.fileHistoryToRemove = fileHistoryToRemove;
            // This overload writes only its own target field, so a direct target stored by an earlier
            // call on the same instance stays set; DoExecute checks the device controller first.
            this.deviceController = deviceController;
            base.Execute();
        }

        /// <summary>
        /// Executes the command with the given parameters.
        /// </summary>
        /// <param name="fileHistoryToRemove">The file history to be removed.</param>
        /// <param name="directTarget">Where the file history to be removed.</param>
        public void Execute(FileHistory fileHistoryToRemove, INamedDomainObject directTarget)
        {
            if (fileHistoryToRemove == null)
            {
                return;
            }

            this.fileHistoryToRemove = fileHistoryToRemove;
            this.directTarget = directTarget;
            this.deviceController = null;
            base.Execute();
        }

        protected override void DoExecute()
        {
            // The device controller target wins when both targets are set.
            if (deviceController != null)
            {
                fileHistoryManager.RemoveFileHistory(deviceController, ObjectStore, fileHistoryToRemove);
            }
            else if (directTarget != null)
            {
                fileHistoryManager.RemoveFileHistory(directTarget, ObjectStore, fileHistoryToRemove);
            }
            else
            {
                // Reached when DoExecute runs without either Execute overload having stored a
                // target.
                throw new InvalidOperationException("None of the parameters filled for " + CommandName);
            }
        }
    }
}
