/*
 * Message contract carrying the project passed to BeginInstallation.
 */
#region Using directives

using System.ServiceModel;

#endregion

namespace BelneVel.Contracts.Activation
{
    [MessageContract]
    public class RequestInstallation
    {
        [MessageBodyMember]
        public ProjectInfo ProjectInfo { get; set; }
    }
}
