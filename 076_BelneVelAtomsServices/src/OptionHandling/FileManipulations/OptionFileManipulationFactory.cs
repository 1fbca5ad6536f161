/*
 * Creates option file manipulation commands bound to a given object store; every save command
 * shares the one history manager passed to this factory.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    using Syritia.ObjectStore;

    using BelneVel.AtomsServices.Commands;

    public class OptionFileManipulationFactory : IOptionFileManipulationFactory
    {
        private readonly IFileManipulationHistoryManager fileManipulationHistoryManager;

        public OptionFileManipulationFactory(IFileManipulationHistoryManager fileManipulationHistoryManager)
        {
            this.fileManipulationHistoryManager = fileManipulationHistoryManager;
        }

        /// <summary>
        /// This command needs only the object store and no history manager.
        /// </summary>
        public ISetFileManipulationExecutionsToDeviceControllerCommand CreateSetFileManipulationExecutionsToDeviceControllerCommand(IObjectStore objectStore)
        {
            return new SetFileManipulationExecutionsToDeviceControllerCommand(objectStore);
        }

        /// <summary>
        /// The save command gets the factory's history manager, so all save commands from this
        /// factory write through the same instance.
        /// </summary>
        public ISaveFileManipulationHistoryCommand CreateSaveFileManipulationHistoryCommand(IObjectStore objectStore)
        {
            return new SaveFileManipulationHistoryCommand(objectStore, this.fileManipulationHistoryManager);
        }
    }
}
