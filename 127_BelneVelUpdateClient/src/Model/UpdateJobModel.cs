/*
 * Carries the state of one job as sent in the JSON body; only the id is required, and the nullable
 * members stay null when the JSON leaves them out.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class UpdateJobModel
    {
        public UpdateJobModel(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        public bool? IsActive { get; set; }

        public bool? IsExecuting { get; set; }

        public JobStateEnum? JobState { get; set; }

        public UpdateTypeEnum? UpdateType { get; set; }

        public bool? IsForcedStartRequested { get; set; }

        public bool? IsCancellationRequested { get; set; }

        public DateTime? CreationDate { get; set; }

        public DateTime? CloseDate { get; set; }

        /// <summary>
        /// Null rather than empty when the JSON has no actions.
        /// </summary>
        public List<UpdateJobActionModel> Actions { get; set; }

        public UpdateInstructionSetModel InstructionSet { get; set; }
    }
}
