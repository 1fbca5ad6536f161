using System.Collections.Generic;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Memory;
using InterpreterType = BelneVel.KrlInterpreter.InterpreterType;

namespace BelneVel.KrlController.Extensions
{
    /// <summary>
    /// Extension for the { KrlInterpreterHostBase } that implements the $ON_PATH mechanism.
    /// </summary>
    internal class OnPathExtension : KrlControllerExtension
    {
        /// <summary>
        /// One updater per robot interpreter, keyed by the interpreter instance itself.
        /// </summary>
        private readonly Dictionary<IKrlInterpreter, OnPathUpdater> onPathUpdaters;

        /// <summary>
        /// Initializes a new instance of <see cref="OnPathExtension"/>.
        /// </summary>
        public OnPathExtension()
            : base()
        {
            this.onPathUpdaters = new Dictionary<IKrlInterpreter, OnPathUpdater>();
        }

        /// <summary>
        /// Creates the $ON_PATH updater for robot interpreters and ignores every other interpreter
        /// type.
        /// </summary>
        public override void OnInterpreterCreated(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
            // Only enabled for robot interpreters
            if (krlInterpreter.InterpreterType != InterpreterType.Robot)
            {
                return;
            }

            // Add one updater for every started interpreter
            this.onPathUpdaters.Add(krlInterpreter, new OnPathUpdater(krlInterpreter ));
        }

        /// <summary>
        /// Disposes the updater before removing it, so the signal is reset to false and its event
        /// handlers are detached.
        /// </summary>
        public override void OnInterpreterDisposing(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
            // Only enabled for robot interpreters
            if (krlInterpreter.InterpreterType != InterpreterType.Robot)
            {
                return;
            }

            // First get updater of interpreter and then remove it from the dictionary
            if (!this.onPathUpdaters.TryGetValue(krlInterpreter, out OnPathUpdater onPathUpdater))
            {
                // An interpreter with no updater here is simply ignored.
                return;
            }

            onPathUpdater.Dispose();
            this.onPathUpdaters.Remove(krlInterpreter);
        }
    }
}
