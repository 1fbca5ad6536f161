using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class UpdateMessageModel
    {
        public DateTime? MessageTime { get; set; }

        public string Message { get; set; }

        public MessageSeverityEnum? MessageSeverity { get; set; }

        public string ActionId { get; set; }

        public string MessageKey { get; set; }

        public List<string> MessageArguments { get; set; }
    }
}
