using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Represents a debugging step.
    /// </summary>
    public interface IDebugStep
    {
        /// <summary>
        /// Gets the step number.
        /// </summary>
        /// <value>
        /// The step number.
        /// </value>
        long StepNumber { get; }

        /// <summary>
        /// Gets a value indicating whether this step has been executed.
        /// </summary>
        /// <value>
        /// <c>true</c> if step has been executed; otherwise, <c>false</c>.
        /// </value>
        bool IsExecuted { get; }

        /// <summary>
        /// Gets the function of this step.
        /// </summary>
        /// <value>
        /// The function.
        /// </value>
        IKrlFunction Function { get; }

        /// <summary>
        /// Gets the statement which represents this step.
        /// </summary>
        /// <value>
        /// The step statement.
        /// </value>
        IKrlNode Statement { get; }

        /// <summary>
        /// Gets the type of the function.
        /// </summary>
        /// <value>
        /// The type of the function.
        /// </value>
        FunctionType FunctionType { get; }

        /// <summary>
        /// Gets the function trigger identifier.
        /// </summary>
        /// <value>
        /// The function trigger identifier.
        /// </value>
        int? FunctionTriggerId { get; }
    }
}
