using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;

namespace BelneVel.KrlController
{
    /// <summary>
    /// Use this interface to hook into the lifecycle of the KRL-Controller and its interpreters.
    /// </summary>
    public interface IKrlControllerExtension
    {
        /// <summary>
        /// Called before OnControllerInitialized, with creation-time services that are not passed
        /// later.
        /// </summary>
        void OnControllerCreated(IKrlController controller, IKrlControllerCreationContext creationContext);

        void OnControllerInitialized(IKrlController controller);

        void OnControllerDisposing(IKrlController controller);

        /// <summary>
        /// Receives both the controller-level interpreter and its KRL interpreter.
        /// </summary>
        void OnInterpreterCreated(
            IKrlController controller,
            IInterpreter interpreter,
            IKrlInterpreter krlInterpreter);

        void OnInterpreterDisposing(
            IKrlController controller,
            IInterpreter interpreter,
            IKrlInterpreter krlInterpreter);
    }
}
