using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    /// <summary>
    /// Represents instructions for actions that should happen when updating the trace config after the trace feature selection was changed.
    /// </summary>
    public abstract class TraceConfigUpdateInstruction
    {
        /// <summary>
        /// Type and reason are fixed when the instruction is built. Subclasses add what the
        /// instruction targets.
        /// </summary>
        protected TraceConfigUpdateInstruction(UpdateInstructionType updateInstructionType, UpdateInstructionReason reason)
        {
            this.UpdateInstructionType = updateInstructionType;
            this.Reason = reason;
        }

        public UpdateInstructionType UpdateInstructionType { get; private set; }
        public UpdateInstructionReason Reason { get; private set;}
    }
}
