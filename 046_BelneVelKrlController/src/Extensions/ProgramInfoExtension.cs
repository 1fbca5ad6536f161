using System.Collections.Generic;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Extensions.ProgramInfo;

namespace BelneVel.KrlController.Extensions
{
    /// <summary>
    /// Extension for the { KrlInterpreterHostBase } that gives KRL access to information
    /// about the control program.
    /// </summary>
    internal class ProgramInfoExtension : KrlControllerExtension
    {
        /// <summary>
        /// Dictionary from controller to updater of program info.
        /// </summary>
        private readonly Dictionary<IKrlController, ProgramInfoUpdater> updaters;

        /// <summary>
        /// Initializes a new instance of <see cref="ProgramInfoExtension"/>.
        /// </summary>
        public ProgramInfoExtension()
            : base()
        {
            // Initial capacity of two controllers; the dictionary still grows beyond that.
            this.updaters = new Dictionary<IKrlController, ProgramInfoUpdater>(2);
        }

        /// <summary>
        /// Throws on a second creation call for the same controller because Dictionary.Add rejects
        /// duplicate keys.
        /// </summary>
        public override void OnControllerCreated(IKrlController controller, IKrlControllerCreationContext creationContext)
        {
            // Add an updater for every started controller
            this.updaters.Add(controller, new ProgramInfoUpdater(creationContext.MemoryManager));
        }

        public override void OnControllerDisposing(IKrlController controller)
        {
            // First get updater of controller and then remove it from the dictionary
            if (!this.updaters.TryGetValue(controller, out ProgramInfoUpdater programInfoUpdater))
            {
                return;
            }

            // Removed before disposing, so the updater is no longer reachable from the dictionary
            // while it is torn down.
            this.updaters.Remove(controller);
            programInfoUpdater.Dispose();
        }

        public override void OnControllerInitialized(IKrlController controller)
        {
            // Nothing to do
        }

        /// <summary>
        /// Every created interpreter, of any type, is passed to the controller's updater.
        /// </summary>
        public override void OnInterpreterCreated(IKrlController controller, IInterpreter interpreter, KrlInterpreter.IKrlInterpreter krlInterpreter)
        {
            // Get updater for controller, update shall not create an updater
            if (!this.updaters.TryGetValue(controller, out ProgramInfoUpdater programInfoUpdater))
            {
                // Interpreters of controllers created before this extension saw them are ignored.
                return;
            }

            programInfoUpdater.OnInterpreterSelected(interpreter, krlInterpreter);
        }

        public override void OnInterpreterDisposing(IKrlController controller, IInterpreter interpreter, KrlInterpreter.IKrlInterpreter krlInterpreter)
        {
            // Get updater for controller, update shall not create an updater
            if (!this.updaters.TryGetValue(controller, out ProgramInfoUpdater programInfoUpdater))
            {
                return;
            }

            // Uses the same lookup as creation, so it stays silent for unknown controllers.
            programInfoUpdater.OnInterpreterDeselected(interpreter);
        }
    }
}
