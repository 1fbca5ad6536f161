/*
 * Builds the critical-parameters manager once per process and hands the same instance to every
 * caller. Providers come from the configuration section named in CollectProviders: each entry
 * names a component type, the component framework resolves it to a provider factory, and that
 * factory's providers are streamed to the manager. The manager gets a comparer, the injected
 * accessor and a lambda that reads the local device controller from the services object at each
 * call. ResetInstance clears the cached manager so the next call builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.CriticalParameters;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.AtomsServices.CriticalParameters
{
    public class CriticalParametersManagerFactory
    {
        /// <summary>
        /// Static, so it is shared by all factory instances. The dependencies of whichever factory
        /// creates the manager first are the ones it keeps.
        /// </summary>
        private static ICriticalParametersManager criticalParametersManager;

        private readonly IAtomsServices atomsServices;

        private readonly ISyritiaComponentFramework componentFramework;

        private readonly ISyritiaConfigurationService configurationService;

        private readonly ICriticalParametersAccessor criticalParametersAccessor;

        public CriticalParametersManagerFactory([NotNull] ISyritiaConfigurationService configurationService,
                                                [NotNull] ISyritiaComponentFramework componentFramework,
                                                [NotNull] ICriticalParametersAccessor criticalParametersAccessor,
                                                [NotNull] IAtomsServices atomsServices)
        {
            if (configurationService == null)
            {
                throw new ArgumentNullException("configurationService");
            }

            if (componentFramework == null)
            {
                throw new ArgumentNullException("componentFramework");
            }

            if (criticalParametersAccessor == null)
            {
                throw new ArgumentNullException("criticalParametersAccessor");
            }

            if (atomsServices == null)
            {
                throw new ArgumentNullException("atomsServices");
            }

            this.configurationService = configurationService;
            this.componentFramework = componentFramework;
            this.criticalParametersAccessor = criticalParametersAccessor;
            this.atomsServices = atomsServices;
        }

        public ICriticalParametersManager CreateCriticalParametersManager()
        {
            // Once a manager exists it is returned as is, and this factory's own dependencies are
            // not used.
            if (criticalParametersManager != null)
            {
                return criticalParametersManager;
            }

            var comp = new CriticalParametersComparer();
            // The manager's constructor enumerates CollectProviders, so a missing section or a
            // wrong factory type throws there. The static field is then never assigned, and a
            // later call tries again.
            criticalParametersManager = new CriticalParametersManager(
                    CollectProviders(), this.criticalParametersAccessor, comp,
                    () => { return this.atomsServices.LocalDeviceController; });
            return criticalParametersManager;
        }

        /// <summary>
        /// Internal, so it can be reached from this assembly and any assembly it grants internal
        /// access to.
        /// </summary>
        internal static void ResetInstance()
        {
            criticalParametersManager = null;
        }

        /// <summary>
        /// Lazy iterator: the configuration is read and the factories are resolved only when the
        /// sequence is enumerated, and every enumeration repeats this.
        /// </summary>
        private IEnumerable<ICriticalParameterProvider> CollectProviders()
        {
            var criticalParameterProvidersFactoryConfigurations = this.configurationService.ReadConfiguration(
                    "BelneVel.CriticalParameters.ProviderFactories") as
                    CriticalParameterProvidersFactoryConfiguration[];
            // Both a missing section and a section of another type give null from the cast and end
            // up here.
            if (criticalParameterProvidersFactoryConfigurations == null)
            {
                throw new InvalidConfigFileException(
                        "Could not find 'BelneVel.CriticalParameters.ProviderFactories' section in configuration file.");
            }

            foreach (
                    var typeName in
                            criticalParameterProvidersFactoryConfigurations.Select(c => c.Type))
            {
                // Types are resolved in configuration order, and each factory's providers are
                // yielded before the next type is looked up.
                var currentFactory =
                        this.componentFramework.GetComponent(typeName) as ICriticalParameterProvidersFactory;
                if (currentFactory == null)
                {
                    throw new InvalidOperationException(
                            "Expected type '" + typeName + "' should implement interface '"
                                    + nameof(ICriticalParameterProvidersFactory) + "'.");
                }

                // A factory that yields no providers is allowed and simply adds nothing.
                foreach (var provider in currentFactory.GetCriticalParametersProviders())
                {
                    yield return provider;
                }
            }
        }
    }
}
