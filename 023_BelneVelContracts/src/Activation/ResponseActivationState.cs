/*
 * Reply of EndGetActivationState: the project's state, the project itself and the activation log
 * as one string.
 */
#region Using directives

using System.ServiceModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Contracts.DeviceInfoService;

#endregion

namespace BelneVel.Contracts.Activation
{
    [MessageContract]
    public class ResponseActivationState
    {
        private ProjectInfo project;

        [MessageBodyMember]
        public ProjectState State { get; set; }

        [MessageBodyMember]
        public ProjectInfo Project { [ExcludeFromAutomaticTest] get { return project; } [ExcludeFromAutomaticTest] set { project = value; } }

        [MessageBodyMember]
        public string ActivationLog { get; set; }
    }
}
