using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;

namespace BelneVel.KrlController
{
    /// <summary>
    /// Use this interface to hook into the lifecycle of a KRL-Interpreter.
    /// </summary>
    public interface IKrlInterpreterExtension
    {
        /// <summary>
        /// Per-interpreter hooks that receive only the KRL interpreter.
        /// </summary>
        void OnInterpreterCreated(IKrlController controller, IKrlInterpreter interpreter);

        void OnInterpreterDisposing(IKrlController controller, IKrlInterpreter interpreter);
    }
}
