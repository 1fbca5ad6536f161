/*
 * Creates online service facades for one device, and hands each facade the credential provider
 * given to the constructor.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Contracts;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    [UsedImplicitly]
    public class FacadeBuilder : IFacadeBuilder
    {
        private readonly ICredentialProvider credentialProvider;      

        public FacadeBuilder(ICredentialProvider credentialProvider)
        {
            this.credentialProvider = credentialProvider;
        }

        /// <summary>
        /// A null deviceInfo throws before any type check. T is compared by exact type equality, so
        /// only IDeploymentFacade and IDeviceInfoFacade produce an object:
        /// Create&lt;IDeploymentFacade&gt;(info) returns a new DeploymentFacade, while any other T,
        /// including a base interface of either, returns null instead of throwing.
        /// </summary>
        public T Create<T>([NotNull]DeviceInfo deviceInfo)
            where T : class
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException(nameof(deviceInfo));
            }

            if (typeof(T) == typeof(IDeploymentFacade))
            {
                return new DeploymentFacade(deviceInfo, this.credentialProvider) as T;
            }

            if (typeof(T) == typeof(IDeviceInfoFacade))
            {
                return new DeviceInfoFacade(deviceInfo, this.credentialProvider) as T;
            }
            
            return null;
        }
    }
}
