using System;

namespace BelneVel.KrcOnline.UI
{
    /// <summary>
    /// State of the workflow.
    /// </summary>
    [Flags]
    public enum WorkFlowParameters : byte
    {
        /// <summary>
        /// no special parameter specified.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Prevent code generation, which is the first step of code generation workflow.
        /// </summary>
        NoCodeGeneration = 0x01,

        /// <summary>
        /// Prevent deployment, which is the last step of code generation workflow.
        /// </summary>
        NoDeployment = 0x02,

        /// <summary>
        /// Prevent activation of code, which is in between generation and deployment.
        /// </summary>
        NoActivation = 0x04,
    }
}
