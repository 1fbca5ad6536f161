using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class UpdateInstructionSetModel
    {
        public StartTypeEnum? StartType { get; set; }

        public DateTime? ScheduledStartTime { get; set; }

        public List<AttributeModel> Attributes { get; set; }

        public List<UpdateInstructionModel> Instructions { get; set; }

        public List<CredentialModel> DownloadCredentials { get; set; }
    }
}
