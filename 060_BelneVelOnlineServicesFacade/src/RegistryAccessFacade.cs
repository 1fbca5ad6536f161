using System;
using System.Collections.Generic;
using System.ServiceModel;
using BelneVel.Contracts.RegistryAccess;
using BelneVel.OnlineServicesFacade.Implementation;
using BelneVel.Contracts.DeviceInfoService;
using System.Linq;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Use this facade to get access to the registry on the controller.
    /// </summary>
    public class RegistryAccessFacade : FacadeBase<IRegistryAccessService>, IRegistryAccessFacade
    {
        #region Constants

        /// <summary>
        /// Must match the endpoint name the controller exposes for registry access.
        /// </summary>
        private const string RegistryAccessEndPointName = "RegistryAccess";

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryAccessFacade"/> class.
        ///  The controller to which this facade connects will be the one specified through ControllerList.InstallPath.
        ///  If ControllerList.InstallPath does not contain a value, "127.0.0.1" will be used as controller address.
        /// </summary>
        public RegistryAccessFacade() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryAccessFacade"/> class.
        /// </summary>
        /// <param name="target">The <see cref="DeviceInfo"/> object which describes the target end point.</param>
        public RegistryAccessFacade(DeviceInfo target) :
            this(target, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryAccessFacade"/> class.
        /// </summary>
        /// <param name="target">The <see cref="DeviceInfo"/> object which describes the target end point.</param>
        /// <param name="credentialProvider">The user credential provider.</param>
        public RegistryAccessFacade(DeviceInfo target, ICredentialProvider credentialProvider) :
            base(target, credentialProvider)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryAccessFacade"/> class.
        /// </summary>
        /// <param name="target">The address of the controller, eg "172.31.1.14" or "acontroller.acompany.example" etc..</param>
        public RegistryAccessFacade(string target) :
            this(target, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryAccessFacade"/> class.
        /// </summary>
        /// <param name="targetAddress">The address of the controller, eg "172.31.1.14" or "acontroller.acompany.example" etc..</param>
        /// <param name="credentialProvider">The user credential provider.</param>
        public RegistryAccessFacade(string targetAddress, ICredentialProvider credentialProvider) :
            this(new DeviceInfo() { BaseAddress = targetAddress }, credentialProvider)
        { }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="RegistryAccessFacade"/> is reclaimed by garbage collection.
        /// </summary>
        ~RegistryAccessFacade()
        {
            // Releases the connection if the caller never disposed the facade. False means the
            // finalizer thread does not touch other managed objects.
            Dispose(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Retrieves the list of subkeys for a specific key path from the registry.
        /// </summary>
        /// <param name="registryKey">The path to the root key.</param>
        /// <returns>The subkeys.</returns>
        /// <exception cref="OnlineServiceFaultException">An error occurred while retrieving the registry keys.</exception>
        public string[] GetSubKeys(string registryKey)
        {
            // The service result is returned as-is.
            string[] subkeys = ExecuteRequest(p => p.GetSubKeys(registryKey), "GetSubKeys");
            return subkeys;
        }

        /// <summary>
        /// Retrieves all values for a specific key path from the registry.
        /// </summary>
        /// <param name="registryKey">The registry key, e.g. Version.</param>
        /// <exception cref="OnlineServiceFaultException">An error occurred reading the registry key.</exception>
        /// <returns>Values of the registry key.</returns>
        public RegistryValue[] GetAllValues(string registryKey)
        {
            return ExecuteRequest(p => p.GetAllValues(registryKey), "GetAllValues");
        }

        /// <summary>
        /// Retrieve the requested value from the registry.
        /// </summary>
        /// <param name="valueKey">The key of the requested value, e.g. Version.</param>
        /// <exception cref="OnlineServiceFaultException">An error occurred reading the registry key.</exception>
        /// <returns>The first value found for the key, or <c>null</c> if none was found.</returns>
        public RegistryValue GetValue(string valueKey)
        {
            // Uses the batch operation with one key. Keys that are not found are left out, so an
            // empty result becomes null here.
            return ExecuteRequest(p => p.GetValues(new string[] { valueKey }), "GetValues").FirstOrDefault();
        }

        /// <summary>
        /// Reads multiple registry values in one call. The returned list containts only the values that were found.
        /// </summary>
        /// <exception cref="OnlineServiceFaultException">Thrown when an error occurred reading the registry.</exception>
        /// <param name="valueKeys">The keys to query for.</param>
        /// <returns>A list with the found key/value pairs.</returns>
        public IList<RegistryValue> GetValues(IList<string> valueKeys)
        {
            // ToArray runs inside the request, so a null list fails there and not before the call.
            // The result can be shorter than valueKeys, so callers match entries by key, not by
            // position.
            return ExecuteRequest(p => p.GetValues(valueKeys.ToArray()), "GetValues");
        }

        #endregion
        #region overrides

        /// <summary>
        /// Gets the required end point name.
        /// </summary>
        /// <returns>The required end point name.</returns>
        protected override string GetEndPointName()
        {
            // Fixed for all constructors, unlike the message window facade.
            return RegistryAccessEndPointName;
        }

        #endregion
    }
}
