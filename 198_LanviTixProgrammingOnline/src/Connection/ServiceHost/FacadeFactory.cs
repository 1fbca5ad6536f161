/*
 * MEF exports one shared factory that builds online service objects for a controller named by an
 * address string. Every method rejects a null, empty or whitespace address, wraps it in a
 * DeviceInfo as BaseAddress and passes the imported credential provider to the new object. Each
 * call returns a new object, and nothing is cached per controller.
 */
using System;
using System.ComponentModel.Composition;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;

namespace LanviTix.Programming.Online.Connection.ServiceHost
{
    /// <summary>
    /// The shared creation policy means every importer receives the same factory instance.
    /// </summary>
    [Export(typeof(IFacadeFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FacadeFactory : IFacadeFactory
    {
        private readonly ICredentialProvider credentialProvider;

        /// <summary>
        /// Creates a new instance of the type <see cref="FacadeFactory"/>.
        /// </summary>
        /// <param name="credentialProvider">Specifies an instance of the type <see cref="ICredentialProvider"/>.</param>
        [ImportingConstructor]
        public FacadeFactory(ICredentialProvider credentialProvider)
        {
            this.credentialProvider =
                credentialProvider ?? throw new ArgumentNullException(nameof(credentialProvider));
        }

        /// <inheritdoc />
        public IControllerRuntime ControllerRuntime(string targetController)
        {

            // Checked here as well as in VariableWatcher, so a bad address throws before any
            // object is built.
            if (string.IsNullOrWhiteSpace(targetController))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(targetController));

            // The runtime manager facade is built lazily through the delegate, each time the
            // runtime needs a fresh one, while the variable watcher is created right away. Each
            // delegate call builds a new DeviceInfo from the same address.
            return new ControllerRuntime(
                () => new RuntimeManagerFacade(GetDeviceInfo(targetController), credentialProvider),
                VariableWatcher(targetController));
        }

        /// <inheritdoc />
        public IFileHandlingFacade FileHandlingFacade(string targetController)
        {
            if (string.IsNullOrWhiteSpace(targetController))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(targetController));

            return new FileHandlingFacade(GetDeviceInfo(targetController), credentialProvider);
        }

        /// <inheritdoc />
        public IDataAccessFacade DataAccessFacade(string targetController)
        {
            if (string.IsNullOrWhiteSpace(targetController))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(targetController));

            return new DataAccessFacade(GetDeviceInfo(targetController), credentialProvider);
        }

        /// <inheritdoc />
        public IVariableWatcher VariableWatcher(string targetController)
        {
            if (string.IsNullOrWhiteSpace(targetController))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(targetController));

            return new VariableWatcher(GetDeviceInfo(targetController), credentialProvider);
        }

        /// <inheritdoc />
        public IRuntimeMessageWindowFacade RuntimeMessageWindowFacade(string targetController)
        {
            if (string.IsNullOrWhiteSpace(targetController))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(targetController));

            return new RuntimeMessageWindowFacade(GetDeviceInfo(targetController), credentialProvider);
        }

        /// <inheritdoc />
        public IUserAccessFacade UserAccessFacade(string targetController)
        {
            if (string.IsNullOrWhiteSpace(targetController))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(targetController));

            return new UserAccessFacade(GetDeviceInfo(targetController), credentialProvider);
        }

        /// <summary>
        /// Creates an instance of the type <see cref="DeviceInfo"/>.
        /// </summary>
        /// <param name="targetController">Specifies the controller address.</param>
        /// <returns>Returns an instance of the type <see cref="DeviceInfo"/>.</returns>
        private static DeviceInfo GetDeviceInfo(string targetController)
        {
            // Only BaseAddress is set, and the string is used exactly as given, without trimming
            // or parsing.
            return new DeviceInfo { BaseAddress = targetController };
        }
    }
}
