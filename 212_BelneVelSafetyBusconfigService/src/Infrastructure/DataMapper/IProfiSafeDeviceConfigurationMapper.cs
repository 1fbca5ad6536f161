using Syritia.ObjectStore.DomainObjects;
using BelneVel.SafetyBusconfigService.Domain;

namespace BelneVel.SafetyBusconfigService.Infrastructure.DataMapper
{
    /// <summary>
    /// Maps a device controller to its ProfiSafe device configuration.
    /// </summary>
    internal interface IProfiSafeDeviceConfigurationMapper
    {
        IProfiSafeDeviceConfiguration Map(IDomainObject domainObject);
    }
}
