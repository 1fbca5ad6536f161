using System.Collections.Generic;

using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Activates a project on one controller.
    /// </summary>
#pragma warning disable 612, 618
    public class ActivationFacade : ProjectActivationFacade
#pragma warning restore 612, 618
    {
        /// <summary>
        /// Creates the activation proxy for the given controller.
        /// </summary>
        public ActivationFacade(ProjectInfo project, FullDeviceInfo target, ICredentialProvider credentialProvider)
            : base(project, new List<FullDeviceInfo> { target })
        {
        }
    }
}
