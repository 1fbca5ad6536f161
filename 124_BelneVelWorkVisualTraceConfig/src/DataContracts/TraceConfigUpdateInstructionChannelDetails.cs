using System;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using System.Collections.Generic;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    /// <summary>
    /// Represents instructions for actions that should happen when updating the trace config after the trace feature selection was changed.
    /// </summary>
    public class TraceConfigUpdateInstructionChannelDetails : TraceConfigUpdateInstruction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TraceConfigUpdateInstructionChannelDetails"/> class.
        /// </summary>
        /// <param name="moduleName">Name of the instance module.</param>
        /// <param name="originalId">The original identifier.</param> 
        /// <param name="updateInstructionType">Type of the update instruction.</param>
        /// <param name="reason">The reason.</param>
        /// <param name="sourceType">The type of the source.</param>
        public TraceConfigUpdateInstructionChannelDetails(string moduleName, int? originalId, 
            UpdateInstructionType updateInstructionType, UpdateInstructionReason reason, UpdateChannelDetailsSourceType sourceType)
            : base(updateInstructionType, reason)
        {
            // Both ID lists start empty and have private setters, so callers fill them in place.
            this.ModuleName = moduleName;
            this.OriginalId = originalId;
            this.SourceType = sourceType;
            this.IdsToRemove = new List<int>();
            this.IdsToAdd = new List<int>();
        }

        public string ModuleName { get; set; }

        /// <summary>
        /// Nullable because an instruction may not refer to one original ID.
        /// </summary>
        public int? OriginalId { get; set; }

        /// <summary>
        /// The replacement channel details. This is not set by the constructor and stays null until
        /// assigned.
        /// </summary>
        public ChannelDetails Updated { get; set; }

        public List<int> IdsToAdd { get; private set; }

        public List<int> IdsToRemove { get; private set; }

        public UpdateChannelDetailsSourceType SourceType { get; private set; }
    }
}
