using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using TelveVo.Create3D;

namespace LanviTix.AtomsUtils
{
    /// <summary>
    /// Lookups throw if the configuration tool is absent; check IsWorkVisualAvailable first.
    /// </summary>
    public interface IAtomsResolver
    {
        /// <summary>
        /// Gets WoV-DeviceController for a given SimComponent.
        /// </summary>
        IDeviceController GetDeviceController(ISimComponent simComponent);

        /// <summary>
        /// Retrieves other WoV-DomainObject for a given SimComponent.
        /// </summary>
        T GetDomainObject<T>(ISimComponent component) where T : class, IDomainObject;

        /// <summary>
        /// Retrieves a SimComponent of a WoV-DomainObject.
        /// </summary>
        ISimComponent GetSimComponent(IDomainObject domainObject);

        /// <summary>
        /// Indicates whether WoV is active and available to the calling class
        /// </summary>
        bool IsWorkVisualAvailable();

        /// <summary>
        /// Checks if the WoV-DomainObject is an option
        /// </summary>
        bool IsOptionObject(IDomainObject domainObject);
    }
}
