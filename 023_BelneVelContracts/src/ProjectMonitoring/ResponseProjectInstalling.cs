/*
 * Data contract that answers a project installation step with a cancel flag and a MessageInfo.
 */
using System.Runtime.Serialization;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.Contracts.ProjectMonitoring
{
    [DataContract]
    public class ResponseProjectInstalling
    {
        [DataMember]
        public bool Cancel { get; set; }

        [DataMember]
        public MessageInfo Message { get; set; }
    }
}
