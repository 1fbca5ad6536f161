/*
 * Builds the list of debugger providers from stored configuration. It reads the configuration
 * entry under a fixed key, sorts the entries by Priority from highest to lowest, and loads an
 * IDebuggerProvider for each entry's Type through an interface loader backed by the component
 * framework. Nothing is cached, so each GetProviders call reads the configuration and loads the
 * providers again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Debugging
{
    internal sealed class SyritiaDebuggerProviderPersistence : IDebuggerProviderPersistence
    {
        private static readonly IOutputWindow TraceLogger = OutputWindow.GetInstance("BelneVel.Debugging");
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly ISyritiaConfigurationService configurationService;

        public SyritiaDebuggerProviderPersistence([NotNull] ISyritiaComponentFramework componentFramework, [NotNull] ISyritiaConfigurationService configurationService)
        {
            if (componentFramework == null)
                throw new ArgumentNullException(nameof(componentFramework));
            if (configurationService == null)
                throw new ArgumentNullException(nameof(configurationService));

            this.componentFramework = componentFramework;
            this.configurationService = configurationService;
        }

        public IEnumerable<IDebuggerProvider> GetProviders()
        {
            return GetDebuggerProviders();
        }

        private IList<IDebuggerProvider> GetDebuggerProviders()
        {
            IList<IDebuggerProvider> providers;
            var configuration = ReadDebuggerProviderConfiguration();
            // With no configured entries the loader is never created and an empty list is
            // returned.
            if (configuration.Any())
                providers = new InterfaceLoader(new Container(componentFramework), componentFramework, TraceLogger).LoadTypes<IDebuggerProvider>(configuration.Select(dp => dp.Type)).ToList();
            else
                providers = new List<IDebuggerProvider>(0);
            return providers;
        }

        private DebuggerProviderConfiguration[] ReadDebuggerProviderConfiguration()
        {
            // A missing entry, or one of another type, becomes an empty array; priorities 1, 5 and
            // 3 are ordered 5, 3, 1, and equal priorities keep their stored order.
            return (configurationService.ReadConfiguration("BelneVel.Debugging.DebuggerProviders") as DebuggerProviderConfiguration[] ?? new DebuggerProviderConfiguration[0]).OrderByDescending(d => d.Priority).ToArray();
        }
    }
}
