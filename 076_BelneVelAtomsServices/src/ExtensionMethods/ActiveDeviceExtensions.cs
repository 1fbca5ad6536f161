namespace BelneVel.AtomsServices.ExtensionMethods
{
    using System;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.PhysicalObject;

    /// <summary>
    /// Provides a set of extension methods for <see cref="IActiveDevice"/>
    /// </summary>
    public static class ActiveDeviceExtensions
    {
        #region Constants
        internal const string DigitalInputsOutputsCountPropertyName = "IOCount";
        #endregion

        #region Methods

        /// <summary>
        /// Gets the digital inputs outputs number.
        /// </summary>
        /// <param name="activeDevice">The active device.</param>
        /// <returns>associated digital io count</returns>
        /// <exception cref="System.ArgumentNullException">activeDevice is null</exception>
        /// <exception cref="System.InvalidOperationException">property is not found</exception>
        public static DigitalInputOutputNumbersEnum GetDigitalInputsOutputsNumber(this IActiveDevice activeDevice)
        {
            // A device without the IOCount property is treated as exposing all digital I/O, not as
            // an error.
            if (!activeDevice.ContainsProperty(DigitalInputsOutputsCountPropertyName))
            {
                return DigitalInputOutputNumbersEnum.All;
            }

            return activeDevice.GetPropertyValue<DigitalInputOutputNumbersEnum>(DigitalInputsOutputsCountPropertyName);
        }

        /// <summary>
        /// Gets the option description from active device.
        /// </summary>
        /// <param name="activeDevice">The active device.</param>
        /// <param name="objectStore">The object store.</param>
        /// <returns>Returns option description of active device. Returns null if device is part not part of an option</returns>
        public static IOptionDescription GetOptionDescriptionFromActiveDevice(this IActiveDevice activeDevice, IObjectStore objectStore)
        {
            ICatalog ownerCatalog = activeDevice.GetCatalog(objectStore);
            // The option description is looked up under the fixed key "Option" in the owning
            // catalog. The as cast also gives null if that entry is not an IOptionDescription.
            if (ownerCatalog == null || !ownerCatalog.Contains("Option"))
            {
                return null;
            }

            return ownerCatalog["Option"] as IOptionDescription;
        }

        /// <summary>
        /// Determines whether [is PLC device] [the specified active device].
        /// </summary>
        /// <param name="activeDevice">The active device.</param>
        /// <returns>
        ///   <c>true</c> if [is PLC device] [the specified active device]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">activeDevice is null;</exception>
        public static bool IsPLCDevice(this IActiveDevice activeDevice)
        {
            foreach (var deviceInterface in activeDevice.DeviceInterfaces)
            {
                // One interface with a non-empty PLC project name is enough. A device with no
                // interfaces is not a PLC device.
                if (!string.IsNullOrEmpty(deviceInterface.PLCProjectName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the catalog.
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <returns>catalog associated with given object</returns>
        private static ICatalog GetCatalog(this IPhysicalObject physicalObject, IObjectStore objectStore)
        {
            // check if physical object catalog could be found
            string ownerCatalogName = physicalObject.GetOriginalCatalogName();
            // The object's own root catalog is used unless it is the "clpcat" catalog, compared
            // ignoring case. In that case the lookup falls back to searching by name.
            var physicalObjectCatalog = physicalObject.Root() as ICatalog;
            if (physicalObjectCatalog != null && !string.Equals("clpcat", physicalObjectCatalog.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return physicalObjectCatalog;
            }

            // The original catalog name is tried first. If that fails, the owner option identifier
            // is tried as a catalog name.
            if (TryGetCatalog(ownerCatalogName, objectStore, out physicalObjectCatalog))
            {
                return physicalObjectCatalog;
            }

            // if not found, check director OptionOwner parent
            ownerCatalogName = physicalObject.GetOwnerOptionIdentifier();
            // If both lookups fail, TryGetCatalog leaves the catalog null, so the caller receives
            // null.
            TryGetCatalog(ownerCatalogName, objectStore, out physicalObjectCatalog);

            return physicalObjectCatalog;
        }

        private static bool TryGetCatalog(string catalogName, IObjectStore objectStore, out ICatalog catalog)
        {
            catalog = null;
            // A null or empty name, or a name missing from the solution's catalogs, returns false
            // with catalog set to null, so the indexer never throws here.
            if (string.IsNullOrEmpty(catalogName) || !objectStore.Solution.Catalogs.ContainsKey(catalogName))
            {
                return false;
            }

            catalog = objectStore.Solution.Catalogs[catalogName];
            return true;
        }

        #endregion
    }
}
