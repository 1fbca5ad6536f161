using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class UpdateJobActionModel
    {
        public string Id { get; set; }

        public ActionStateEnum? ActionState { get; set; }

        public UpdateInstructionModel Instruction { get; set; }

        public UpdateJobActionDownloadProgressModel DownloadProgress { get; set; }

        public UpdateProgressModel ExecutingProgress { get; set; }
    }
}
