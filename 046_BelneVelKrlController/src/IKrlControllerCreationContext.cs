using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;

namespace BelneVel.KrlController
{
    /// <summary>
    /// The context which is provided with the <see cref="IKrlControllerExtension.OnControllerCreated"/> method.
    /// </summary>
    public interface IKrlControllerCreationContext
    {
        /// <summary>
        /// Services available while the controller is being created, before initialization.
        /// </summary>
        IMemoryManager MemoryManager { get; }

        IMotionExecution MotionExecution { get; }

        IKrlModel KrlModel { get; }
    }
}
