/*
 * Reply of EndGetActiveActivation, telling whether an activation is in progress and which project
 * it concerns.
 */
#region Using directives

using System.ServiceModel;
using BelneVel.CoreUtil.Attributes;

#endregion

namespace BelneVel.Contracts.Activation
{
    [MessageContract]
    public class ResponseRunnningActivation
    {
        private ProjectInfo project;

        [MessageBodyMember]
        public bool ActivationInProgress { get; set; }

        [MessageBodyMember]
        public ProjectInfo Project { [ExcludeFromAutomaticTest] get { return project; } [ExcludeFromAutomaticTest] set { project = value; } }
    }
}
