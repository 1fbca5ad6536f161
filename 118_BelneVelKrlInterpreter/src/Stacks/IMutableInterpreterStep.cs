using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Internal writable view of an interpreter step, used by the interpreter to update the state
    /// that IInterpreterStep exposes as read-only.
    /// </summary>
    internal interface IMutableInterpreterStep : IInterpreterStep
    {
        /// <summary>
        /// Removes the runtime data entry stored under the given key; this is expected to raise
        /// RuntimeDataChanged.
        /// </summary>
        void RemoveRuntimeData(string key);
        /// <summary>
        /// Marks the step as executed; this is expected to raise IsExecutedChanged.
        /// </summary>
        void SetExecuted();
        /// <summary>
        /// Sets the value reported by IsMotionCommand.
        /// </summary>
        void SetIsMotionCommand(bool value);

        /// <summary>
        /// Sets a value indicating whether procceeding on error.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        void SetProceedOnError(bool value);
        /// <summary>
        /// Adds or replaces the runtime data entry under the given key; this is expected to raise
        /// RuntimeDataChanged.
        /// </summary>
        void SetRuntimeData(string key, object value);
        /// <summary>
        /// Sets a value indicating whether the deactivation of the advance run stop is requested.
        /// </summary>
        /// <param name="value">if set to <see langword="true" /> the deactivation of the advance
        /// run stop is requested; otherwise, set to <see langword="false" />.</param>
        void SetDeactivateAdvanceRunStop(bool value);

        /// <summary>
        /// Sets a value indicating whether the advance run step is requested.
        /// </summary>
        /// <param name="value">if set to <see langword="true" /> the advance run step is requested;
        /// otherwise, <see langword="false" />.</param>
        void SetAdvanceRunStop(bool value);
        /// <summary>
        /// Overrides the default StepBreak behavior, for example with StepThrough for steps pushed
        /// internally.
        /// </summary>
        void SetStepBehavior(StepBehavior value);
    }
}
