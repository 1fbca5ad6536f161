using System;
using System.Net;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.Scripting.KrcOnline.Online;
using Landalia.WorkVisual.Scripting.KrcOnline.ScriptingObjects;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.KrcOnline.Deployment;
using BelneVel.KrcOnline.Deployment.ActivationBlacklist;
using BelneVel.KrcOnline.Deployment.ValidationRules;
using BelneVel.KrcOnline.OnlineSelection;
using BelneVel.OnlineServicesFacade;
using BelneVel.OnlineServicesFacade.Contracts;
using BelneVel.OnlineServicesFacade.Implementation;

namespace Landalia.WorkVisual.Scripting.KrcOnline
{
    /// <summary>
    /// This class provides extensions for accessing online controllers via scripting.
    /// </summary>
    [ScriptExport(typeof(IScriptingControllerDeployment), typeof(ScriptingControllerDeployment))]
    [ScriptExtension(typeof(Extensions), ExtensionName = "online")]
    public static class Extensions
    {
        /// <summary>
        /// Creates an online network deployment controller object.
        /// </summary>
        /// <param name="controller">The online  controller object used to create the deployment object.</param>
        /// <returns>The network deployment controller object for the given online controller.</returns>
        public static IScriptingControllerDeployment GetDeployment(this IScriptingController controller)
        {
            // Empty credentials mean no credentials are stored, so any credentials already
            // registered for this controller in the shared provider are used.
            return controller.GetDeployment(string.Empty, string.Empty);
        }

        /// <summary>
        /// Creates an online network deployment controller object authenticating with the given credentials.
        /// </summary>
        /// <param name="controller">The online  controller object used to create the deployment object.</param>
        /// <param name="krcAdminUser">The KRC administrator username for this controller.</param>
        /// <param name="krcAdminPassword">The KRC administrator password for this controller.</param>
        /// <returns>
        /// The network deployment controller object for the given online controller.
        /// </returns>
        public static IScriptingControllerDeployment GetDeployment(this IScriptingController controller, [NotNull] string krcAdminUser, [NotNull] string krcAdminPassword)
        {
            // Null is rejected, but an empty user name is allowed and means "do not set
            // credentials".
            if (krcAdminUser == null)
                throw new ArgumentNullException(nameof(krcAdminUser));
            if (krcAdminPassword == null)
                throw new ArgumentNullException(nameof(krcAdminPassword));

            var container = controller.GetContainer();

            // Use credential provider that is registered globally in case it was registered in another script
            // and stores authentication information for other controllers
            var credentialProvider = container.Resolve<ICredentialProvider>();

            // Credentials are only stored when a user name is given, so an empty user name never
            // overwrites credentials set earlier for the same device. An empty password with a
            // non-empty user is still stored.
            if (!string.IsNullOrEmpty(krcAdminUser))
            {
                // ToDeviceInfo throws a ScriptException when the controller has no address, so
                // credentials can only be attached to addressed controllers.
                credentialProvider.SetCredentials(controller.ToDeviceInfo(), new NetworkCredential(krcAdminUser, krcAdminPassword));
            }

            return CreateScriptingDeployment(container, controller, credentialProvider);
        }

        /// <summary>
        /// Gets an online controller with the given address.
        /// </summary>
        /// <param name="address">The controller address.</param>
        /// <param name="runner">The runner.</param>
        /// <returns>The online controller with the given address.</returns>
        public static IScriptingOnlineController GetOnlineController(this IScriptRunner runner, [NotNull] string address)
        {
            // Passing empty credentials falls back to whatever the shared credential provider
            // already holds for this device.
            return runner.GetOnlineController(address, string.Empty, string.Empty);
        }

        /// <summary>
        /// Gets an online controller with the given address authenticating with the given credentials.
        /// </summary>
        /// <param name="address">The controller address.</param>
        /// <param name="krcAdminUser">The KRC administrator username for this controller.</param>
        /// <param name="krcAdminPassword">The KRC administrator password for this controller.</param>
        /// <param name="runner">The runner.</param>
        /// <returns>
        /// The online controller with the given address.
        /// </returns>
        public static IScriptingOnlineController GetOnlineController(this IScriptRunner runner, 
                                                                     [NotNull] string address,
                                                                     [NotNull] string krcAdminUser,
                                                                     [NotNull] string krcAdminPassword)
        {
            if (krcAdminUser == null)
                throw new ArgumentNullException(nameof(krcAdminUser));
            if (krcAdminPassword == null)
                throw new ArgumentNullException(nameof(krcAdminPassword));

            // The address is checked only after the credentials, so a null credential reports
            // ArgumentNullException even when the address is also missing.
            if (string.IsNullOrEmpty(address))
                throw new ArgumentException("Value cannot be null or empty.", nameof(address));

            var container = runner.GetContainer();
            // The device is queried before credentials are stored, so this lookup runs without the
            // given credentials and fails with a ScriptException for an unknown address.
            var deviceInfo = GetOnlineDeviceInfo(address);

            // Use credential provider that is registered globally in case it was registered in another script
            // and stores authentication information for other controllers
            var credentialProvider = container.Resolve<ICredentialProvider>();

            // As in GetDeployment, an empty user name leaves any stored credentials for this
            // device unchanged.
            if (!string.IsNullOrEmpty(krcAdminUser))
            {
                credentialProvider.SetCredentials(deviceInfo, new NetworkCredential(krcAdminUser, krcAdminPassword));
            }

            return new ScriptingOnlineController(container, deviceInfo, credentialProvider);
        }

        /// <summary>
        /// Builds a per-call registration scope on top of the script container and resolves the
        /// deployment object while that scope is alive. The resolved deployment must get everything
        /// it needs before the using block disposes the lifetime context.
        /// </summary>
        private static IScriptingControllerDeployment CreateScriptingDeployment(IContainer container, IScriptingController controller, ICredentialProvider credentialProvider)
        {
            // If the container is not an IExtendedContainer, the cast yields null and is passed on
            // as null.
            using (LifetimeContext dependencyContext = new LifetimeContext(container as IExtendedContainer))
            {
                // Without an address, discovery relies only on the device filter and no explicit
                // probe target is supplied.
                string[] explicitAddresses = new string[0];
                if (!string.IsNullOrEmpty(controller.Address))
                    explicitAddresses = new[] { controller.Address };

                var deviceWatcher = new DeviceWatcher(new DeviceFilter(controller.ToDeviceInfo()), explicitAddresses, credentialProvider)
                {
                    //Make the discovery faster by using a lower probe duration,
                    //because we only want to discover devices lying next to us
                    ProbeDuration = 5
                };
                // Probing runs before the watcher is registered, so the deployment sees a watcher
                // that has already been probed.
                deviceWatcher.Probe();

                //Some services used by the deplyoment require an OnlineSelection service, though there is no need for one,
                //so we just provide a dummy
                dependencyContext.Register<IOnlineSelection>(c => null);
                // These registrations must all precede the Resolve call below; anything registered
                // after it is not seen by the deployment.
                dependencyContext.Register<IOptionPackageAccess>(OptionPackageAccess.Instance);
                dependencyContext.Register<IOptionPackageFacadeFactory, OptionPackageFacadeFactory>();
                dependencyContext.Register<IOptionDescriptionExtensionWrapper, OptionDescriptionExtensionWrapper>();
                // One blacklist service per lifetime context, shared by the deployment and the
                // blacklist validation rule.
                dependencyContext.Register<IProjectActivationBlacklistService, ProjectActivationBlacklistService>(Lifetime.Singleton);
                dependencyContext.Register<IDeploymentValidator, DeploymentConflictValidator>();
                dependencyContext.Register<IScriptingController>(controller);
                // The already-probed watcher instance is shared as a singleton, so every consumer
                // in this scope sees the same discovery results.
                dependencyContext.Register<IDeviceWatcher>(deviceWatcher).WithLifetime(Lifetime.Singleton);

                //We are using the default validation rules here, because we did not sort out which rules are not needed when deploying
                //to a controller via scripting, as deployment may only be a secondary task of a script.
                dependencyContext.Register<IValidationRule, ControllerNameIsRobotNameValidationRule>();
                dependencyContext.Register<IValidationRule, CellNameMismatchValidationRule>();
                dependencyContext.Register<IValidationRule, MultipleCellsValidationRule>();
                dependencyContext.Register<IValidationRule, DifferentVersionsValidationRule>();
                dependencyContext.Register<IValidationRule, DifferentGenerationValidationRule>();
                dependencyContext.Register<IValidationRule, DifferentKrcTypeValidationRule>();
                dependencyContext.Register<IValidationRule, ControllerIncompleteValidationRule>();
                dependencyContext.Register<IValidationRule, ProjectActivationBlacklistValidationRule>();
                dependencyContext.Register<IValidationRule, OptionVersionMismatchValidationRule>();
                dependencyContext.Register<IValidationRule, EnableAdditionalAxesMismatchValidationRule>();

                // Resolved from the outer container, not the lifetime context. The scoped
                // registrations above are reached only through the context the using block keeps
                // open.
                return container.Resolve<IScriptingControllerDeployment>();
            }
        }

        /// <summary>
        /// Looks up the device without credentials. A null reply and a service fault both become
        /// script exceptions with the same message, but only the fault keeps its cause as the inner
        /// exception.
        /// </summary>
        private static FullDeviceInfo GetOnlineDeviceInfo(string address)
        {
            FullDeviceInfo deviceInfo;

            try
            {
                var deviceInfoFacade = new DeviceInfoFacade(new DeviceInfo { BaseAddress = address });
                deviceInfo = deviceInfoFacade.GetDeviceInfo();

                if (deviceInfo == null)
                    throw new ScriptException("Cannot find online device with address " + address);
            }
            catch (OnlineServiceFaultException onlineException)
            {
                throw new OnlineScriptingException("Cannot find online device with address " + address, onlineException);
            }

            return deviceInfo;
        }
    }
}
