using System;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.Monitoring
{
    /// <summary>
    /// Parameter which can be used in calls to <see cref="ILogMessagesContract.ReadLogMessages"/>
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class LogMessagesReadParameter
    {
        /// <summary>
        /// Source name of log messages to reach.
        /// </summary>
        [DataMember]
        public string SourceName { get; set; }

        /// <summary>
        /// Maximum buffer size of returned log messages. Can be between 1 and 500 messages.
        /// </summary>
        [DataMember]
        public int MaxBufferSize { get; set; }

        /// <summary>
        /// Reads all messages after counter.
        /// </summary>
        [DataMember]
        public int LastCounter { get; set; }

        /// <summary>
        /// Only messages of type AND this type should be included into result.
        /// </summary>
        [DataMember]
        public MessageType TypeFilter { get; set; }

        /// <summary>
        /// Only messages of severity AND this severity should be included into result.
        /// </summary>
        [DataMember]
        public MessageSeverity SeverityFilter { get; set; }

        /// <summary>
        /// Dates to overwrite <see cref="LastCounter"/>.
        /// Only messages which were got sent after this given DateTime are included into result.
        /// Please consider the messages are sorted descending by <see cref="LogMessage.Counter"/> or <see cref="LogMessage.Time"/>, so a maximum of <see cref="MaxBufferSize"/> messages will be included in the result list.
        /// </summary>
        [DataMember]
        public DateTime Since { get; set; }
    }
}
