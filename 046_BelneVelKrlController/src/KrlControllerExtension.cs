using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;

namespace BelneVel.KrlController
{
    /// <summary>
    /// The base implementation class for a <see cref="IKrlControllerExtension" />.
    /// </summary>
    /// <seealso cref="BelneVel.KrlController.IKrlControllerExtension" />
    public class KrlControllerExtension : IKrlControllerExtension
    {
        /// <summary>
        /// Called when a KRL controller has been performed all necessary KRL model
        /// related initializations but before things like memory manager were initialized.
        /// </summary>
        /// <param name="controller">The KRL controller.</param>
        /// <param name="creationContext">The controller creation context.</param>
        public virtual void OnControllerCreated(IKrlController controller, IKrlControllerCreationContext creationContext)
        {
        }

        /// <summary>
        /// Called when a KRL controller has been initialized.
        /// </summary>
        /// <param name="controller">The KRL controller.</param>
        public virtual void OnControllerInitialized(IKrlController controller)
        {
        }

        /// <summary>
        /// Called when a KRL controller is disposing.
        /// </summary>
        /// <param name="controller">The KRL controller.</param>
        public virtual void OnControllerDisposing(IKrlController controller)
        {
        }

        /// <summary>
        /// Called when a KRL interpreter was created.
        /// </summary>
        /// <param name="controller">The KRL controller.</param>
        /// <param name="interpreter">The interpreter.</param>
        /// <param name="krlInterpreter">The KRL interpreter.</param>
        public virtual void OnInterpreterCreated(
            IKrlController controller,
            IInterpreter interpreter,
            IKrlInterpreter krlInterpreter)
        {
        }

        /// <summary>
        /// Called when a KRL interpreter is disposing.
        /// </summary>
        /// <param name="controller">The KRL controller.</param>
        /// <param name="interpreter">The interpreter.</param>
        /// <param name="krlInterpreter">The KRL interpreter.</param>
        public virtual void OnInterpreterDisposing(
            IKrlController controller,
            IInterpreter interpreter,
            IKrlInterpreter krlInterpreter)
        {
        }
    }
}
