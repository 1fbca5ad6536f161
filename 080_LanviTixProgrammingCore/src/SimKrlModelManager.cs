/*
 * Picks a system modules provider for each KRL file system. When a program manager with a valid
 * component is found for the file system's Id, the provider is created once per component, cached,
 * and removed from the cache when it is disposed. In every other case a fresh, uncached
 * SystemModulesProvider is returned.
 */
using BelneVel.Krl2.Parsing;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Io;
using BelneVel.Krl2.Io.Model;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Exported both as the interface and as the concrete type, so importers can ask for either.
    /// </summary>
    [Export(typeof(IKrlModelManager))]
    [Export(typeof(SimKrlModelManager))]
    public class SimKrlModelManager : KrlFileSystemsModelManager
    {
        [ImportingConstructor]
        public SimKrlModelManager()
        {
            UpdateMode = ModelUpdateMode.WorkInProgress;
            // Assigns the callback used to get a provider for a file system; it resolves through
            // the per-component cache below.
            ComputeSystemModuleProvider = ComputeBestSystemModuleProvider;
            systemModulesProviders = new Dictionary<ISimComponent, ISystemModulesProvider>();
        }

        /// <summary>
        /// To have access to other programs managed by the ProgramManagerService.
        /// </summary>
        public IProgramManagerProvider ProgramManagerProvider { get; set; }

        private ISystemModulesProvider ComputeBestSystemModuleProvider(IKrlFileSystem fileSystem)
        {
            return GetOrCreateSystemModuleProvider(fileSystem);
        }

        private ISystemModulesProvider GetOrCreateSystemModuleProvider(IKrlFileSystem fileSystem)
        {
            var programManager = ProgramManagerProvider?.GetProgramManagerForFileSystemId(fileSystem.Id);
            // Falls back if no provider source is set, no program manager matches the file system
            // Id, or its component is missing or invalid.
            if (programManager != null && programManager.Component != null && programManager.Component.IsValid)
            {
                return GetOrCreateSystemModuleProvider(programManager.Component);
            }

            // This fallback is not cached, so each call yields a new instance.
            return new SystemModulesProvider();
        }

        private ISystemModulesProvider GetOrCreateSystemModuleProvider(ISimComponent component)
        {
            if (systemModulesProviders.TryGetValue(component, out ISystemModulesProvider provider))
            {
                return provider;
            }

            return CreateSystemModulesProvider(component);
        }

        private ISystemModulesProvider CreateSystemModulesProvider(ISimComponent component)
        {
            var systemModulesProvider = new LanviTixSystemModulesProvider(component);
            // The handler is attached before caching so that disposal always evicts the entry, and
            // a disposed provider is never handed out again.
            systemModulesProvider.Disposed += OnSystemModulesProviderDisposed;
            systemModulesProviders[component] = systemModulesProvider;
            return systemModulesProvider;
        }

        private void OnSystemModulesProviderDisposed(object sender, EventArgs e)
        {
            if (sender is LanviTixSystemModulesProvider provider)
            {
                provider.Disposed -= OnSystemModulesProviderDisposed;
                systemModulesProviders.Remove(provider.Component);
            }
        }

        /// <summary>
        /// One provider per component; entries are added on creation and removed on disposal.
        /// </summary>
        private readonly Dictionary<ISimComponent, ISystemModulesProvider> systemModulesProviders;
    }
}
