namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Represents the step behavior opptions of an interpreter step.
    /// </summary>
    public enum StepBehavior
    {
        /// <summary>
        /// The interpreter will break after executing the step. This is the defaut behavior.
        /// </summary>
        StepBreak,

        /// <summary>
        /// The interpreter will directly proceed with the next statement after a step on a function
        /// initialization step.
        /// </summary>
        StepThroughOnInit,

        /// <summary>
        /// The interpreter will directly proceed with the next statement after a step.
        /// </summary>
        StepThrough
    }
}
