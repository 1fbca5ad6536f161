/*
 * Message contracts for the pre-installation exchange: the request carries the project to check,
 * and the response lists the modifications planned for it.
 */
#region Using directives

using System.Collections.Generic;
using System.ServiceModel;
using BelneVel.Contracts.Deployment;

#endregion

namespace BelneVel.Contracts.Activation
{
    [MessageContract]
    public class RequestPreInstallation
    {
        [MessageBodyMember]
        public ProjectInfo ProjectInfo { get; set; }
    }

    [MessageContract]
    public class RespondPreInstallation
    {
        /// <summary>
        /// No list is created here, so this is null unless a sender sets it.
        /// </summary>
        [MessageBodyMember]
        public IList<ModificationBase> PlanedModifications { get; set; }
    }
}
