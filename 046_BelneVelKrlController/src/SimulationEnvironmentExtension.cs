using System.Collections.Generic;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController
{
    /// <summary>
    /// A simulation environment extension that adds the <see cref="Variables" /> as global variables to the interpreter.
    /// </summary>
    public class SimulationEnvironmentExtension : IKrlInterpreterExtension
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimulationEnvironmentExtension" /> class.
        /// </summary>
        public SimulationEnvironmentExtension()
            : this("@IsSimulationEnvironment")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimulationEnvironmentExtension" /> class.
        /// </summary>
        /// <param name="hiddenFlag">The name of the global paramater (BOOL type).</param>
        /// <param name="additionalHiddenFlags">Additional global parameters (BOOL type).</param>
        public SimulationEnvironmentExtension(string hiddenFlag, params string[] additionalHiddenFlags)
        {
            // Without the parentheses, ?? binds after the addition, so a null array gives capacity
            // 0 rather than 1; a List grows anyway.
            List<string> variables = new List<string>(1 + additionalHiddenFlags?.Length ?? 0)
            {
                hiddenFlag
            };

            // A null or empty params array leaves only the primary flag.
            if (additionalHiddenFlags != null && additionalHiddenFlags.Length > 0)
            {
                variables.AddRange(additionalHiddenFlags);
            }

            Variables = variables;
        }

        /// <inheritdoc />
        public void OnInterpreterCreated(IKrlController controller, IKrlInterpreter interpreter)
        {
            // With no interpreter there is no memory to allocate into, so the call is ignored.
            if (interpreter is null)
            {
                return;
            }

            IMemoryScope scope = interpreter.MemoryManager.GetGlobalScope();
            foreach (string variableName in Variables)
            {
                // Existing variables keep their value; only missing flags are created, and they
                // start as true.
                if (!scope.Contains(variableName))
                {
                    scope.Allocate(variableName, initialValue: true);
                }
            }
        }

        /// <inheritdoc />
        public void OnInterpreterDisposing(IKrlController controller, IKrlInterpreter interpreter)
        {
        }

        /// <summary>
        /// Gets a read-only collections of all variable names of the extension.
        /// </summary>
        public IReadOnlyList<string> Variables { get; }
    }
}
