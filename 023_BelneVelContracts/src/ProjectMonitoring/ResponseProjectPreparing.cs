/*
 * WCF message that answers a project preparation request with a cancel flag and a MessageInfo,
 * both in the body.
 */
using System.ServiceModel;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.Contracts.ProjectMonitoring
{
    [MessageContract]
    public class ResponseProjectPreparing
    {
        [MessageBodyMember]
        public bool Cancel { get; set; }

        [MessageBodyMember]
        public MessageInfo Message { get; set; }
    }
}
