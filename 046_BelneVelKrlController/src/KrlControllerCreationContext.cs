using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;

namespace BelneVel.KrlController
{
    /// <summary>
    /// Passed to OnControllerCreated so that extensions can reach the memory manager, motion
    /// execution and model.
    /// </summary>
    internal class KrlControllerCreationContext : IKrlControllerCreationContext
    {
        public KrlControllerCreationContext(
            IMemoryManager memoryManager,
            IMotionExecution motionExecution,
            IKrlModel krlModel)
        {
            MemoryManager = memoryManager;
            MotionExecution = motionExecution;
            KrlModel = krlModel;
        }

        /// <summary>
        /// Gets the memory manager.
        /// </summary>
        /// <value>
        /// The memory manager.
        /// </value>
        public IMemoryManager MemoryManager { get; }

        /// <summary>
        /// Gets the LANDALIA.MotionControl motion data.
        /// </summary>
        /// <value>
        /// The motion data.
        /// </value>
        public IMotionExecution MotionExecution { get; }

        /// <summary>
        /// Gets the KRL model.
        /// </summary>
        /// <value>
        /// The KRL model.
        /// </value>
        public IKrlModel KrlModel { get; }
    }
}
