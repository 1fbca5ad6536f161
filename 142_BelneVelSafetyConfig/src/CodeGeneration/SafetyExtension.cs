using System;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Common.Configuration;
using BelneVel.CodeGeneration;
using BelneVel.CodeGeneration.Extension;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// The AFS-Safety config extention for CodeGeneration (robot code generation).
    /// </summary>
    public class SafetyExtension : ExtensionComponent
    {
        /// <summary>
        /// Becomes true only after Init found the configuration service. If Init throws, it stays
        /// false and the next PostProcessors read tries again.
        /// </summary>
        private bool componentInitialized;

        /// <summary>
        /// Whether the transformation profile's target device is supported.
        /// </summary>
        private bool isProfileSupported = false;

        /// <summary>
        /// Gets an instance of <see cref="IPlatformModel"/>.
        /// </summary>
        /// <value>An instance of <see cref="IPlatformModel"/>.</value>
        public override IPlatformModel Model
        {
            // Returns a new PlatformModel on every read, so no state is shared between reads.
            get
            {
                return new PlatformModel();
            }
        }

        /// <summary>
        /// Gets the post processors.
        /// </summary>
        /// <value>The post processors.</value>
        public override IList<IPostProcessor<IPlatformModel>> PostProcessors
        {
            // Builds a new list, and a new post processor, on every read. The list is empty when
            // the profile is unsupported or was never assigned.
            get
            {
                var postProcessors = new List<IPostProcessor<IPlatformModel>>();
                if (this.isProfileSupported)
                {
                    if (!this.componentInitialized)
                    {
                        this.Init();
                    }

                    postProcessors.Add(this.CreateSafetyConfigPostProcessor());
                }

                return postProcessors;
            }
        }

        /// <summary>
        /// Sets the profile.
        /// </summary>
        /// <value>The profile.</value>
        public override ITransformationProfile Profile
        {
            // Support is decided once, at assignment. Later changes to the profile's
            // ControllerVersion are not picked up.
            set
            {
                base.Profile = value;
                this.isProfileSupported = IsProfileSupported(value);
            }
        }

        /// <summary>
        /// Determines whether [is profile supported] [the specified profile].
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>
        ///     <c>true</c> if [is profile supported] [the specified profile]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsProfileSupported(ITransformationProfile profile)
        {
            // The profile must not be null. A version such as "8.3.0" is supported; "5.6", null or
            // empty is not. Any version string starting with "5" is excluded.
            return !string.IsNullOrEmpty(profile.ControllerVersion) && !profile.ControllerVersion.StartsWith("5");
        }

        /// <summary>
        /// Creates the safety config <see cref="IPostProcessor{T}"/>.
        /// </summary>
        /// <returns>An instance of safety config <see cref="IPostProcessor{T}"/>.</returns>
        private SafetyConfigPostProcessor CreateSafetyConfigPostProcessor()
        {
            // The object store, device repository and resource service are required; a missing one
            // throws ServiceNotFoundException.
            var objectStore = this.Site.GetService(typeof(IObjectStore)) as IObjectStore;
            if (objectStore == null)
            {
                throw new ServiceNotFoundException("IObjectStore");
            }

            var deviceDescriptionRepository = this.Site.GetService(typeof(IDeviceDescriptionRepository)) as IDeviceDescriptionRepository;
            if (deviceDescriptionRepository == null)
            {
                throw new ServiceNotFoundException("IDeviceDescriptionRepository");
            }

            var commonResourceService = this.Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
            if (commonResourceService == null)
            {
                throw new ServiceNotFoundException("ICommonResourceService2");
            }

            // This service is optional and may be null; the post processor accepts that.
            var busSynchronization = this.Site.GetService(typeof(IBusSynchronization)) as IBusSynchronization;

            // The environment is taken from ApplicationEnvironment.Current each time a post
            // processor is created.
            var safetyApplicationEnvironment = new SafetyApplicationEnvironmentTarget(ApplicationEnvironment.Current);
            IDataModelFactory safetyViewModelDataFactory = new DataModelFactory(this.Site, safetyApplicationEnvironment);

            var postProcessor = new SafetyConfigPostProcessor(objectStore, commonResourceService, deviceDescriptionRepository, safetyViewModelDataFactory, safetyApplicationEnvironment, busSynchronization);

            return postProcessor;
        }

        /// <summary>
        /// Inits this instance.
        /// </summary>
        private void Init()
        {
            var service = this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
            if (service == null)
            {
                throw new ServiceNotFoundException("ISyritiaConfigurationService");
            }

            this.componentInitialized = true;
        }
    }
}
