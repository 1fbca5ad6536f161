using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.Monitoring
{
    /// <summary>
    /// Contains results of <see cref="ILogMessagesContract.ReadLogMessages"/> operation.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class LogMessageResult
    {
        /// <summary>
        /// Source of log messages.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Source { get; set; }

        /// <summary>
        /// List of new log messages
        /// </summary>
        [DataMember(IsRequired = true)]
        public IList<LogMessage> Messages { get; set; }

        /// <summary>
        /// Indicates if buffer still contains previously read log messages.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ItemsLeft { get; set; }
    }
}
