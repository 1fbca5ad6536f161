/*
 * Exposes an inline form manager through MEF under IInlineFormManager. Every query is passed
 * unchanged to one InlineFormManager built in the constructor.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Syritia.Components;
using BelneVel.AtomsServices;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.EditorsAdapter.Common;
using BelneVel.Technology;

namespace LanviTix.TechnologyManager.Ilf
{
    /// <summary>
    /// Enables the attachment of ILF files to PRG files.
    /// </summary>
    [Export(typeof(IInlineFormManager))]
    public class SimInlineFormManager : IInlineFormManager
    {
        /// <summary>
        /// The original inline form manager we were trying to replace
        /// </summary>
        private readonly InlineFormManager originalManager;

        /// <summary>
        /// The configuration comes from the framework when one is imported and offers it, otherwise
        /// from the built-in manager. The controller info provider is a required import.
        /// </summary>
        [ImportingConstructor]
        public SimInlineFormManager([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework, [Import] IControllerInfoProvider controllerInfoProvider)
        {
            var configSvc = componentFramework?.GetService<ISyritiaConfigurationService>() ?? Configuration.BuildInConfigManager.Instance;
            originalManager = new InlineFormManager(configSvc, controllerInfoProvider);
        }

        /// <inheritdoc />
        public bool ContainsInlineForms(string path)
        {
            // Like the other queries, the path goes straight through; results and exceptions are
            // those of the wrapped manager.
            return originalManager.ContainsInlineForms(path);
        }

        /// <inheritdoc />
        public IEnumerable<IInlineFormDescription> GetAvailableInlineForms(string path)
        {
            return originalManager.GetAvailableInlineForms(path);
        }

        /// <inheritdoc />
        public IEnumerable<IInlineFormDescription> GetGroupedInlineForms(string path)
        {
            return originalManager.GetGroupedInlineForms(path);
        }

        /// <inheritdoc />
        public IEnumerable<IInlineFormDescription> GetGroupedInlineForms(string path, InlineFormActions expectedActions)
        {
            return originalManager.GetGroupedInlineForms(path, expectedActions);
        }
    }
}
