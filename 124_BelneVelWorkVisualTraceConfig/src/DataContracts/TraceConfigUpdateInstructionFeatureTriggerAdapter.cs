using System;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    /// <summary>
    /// Represents instructions for actions that should happen when updating the trace config after the trace feature selection was changed.
    /// </summary>
    public class TraceConfigUpdateInstructionFeatureTriggerAdapter : TraceConfigUpdateInstruction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TraceConfigUpdateInstructionFeatureTriggerAdapter"/> class.
        /// </summary>
        /// <param name="moduleName">Name of the instance module.</param>
        /// <param name="name">The name.</param> 
        /// <param name="triggerId">The ID of the trigger.</param> 
        /// <param name="updateInstructionType">Type of the update instruction.</param>
        /// <param name="reason">The reason.</param>
        public TraceConfigUpdateInstructionFeatureTriggerAdapter(string moduleName, string name,
            int triggerId, UpdateInstructionType updateInstructionType, UpdateInstructionReason reason)
            : base(updateInstructionType, reason)
        {
            // Identifies the trigger affected by the instruction through module name, name and ID.
            this.ModuleName = moduleName;
            this.Name = name;
            this.TriggerId = triggerId;
        }

        public string ModuleName { get; set; }

        public string Name { get; set; }

        public int TriggerId { get; set; }
    }
}
