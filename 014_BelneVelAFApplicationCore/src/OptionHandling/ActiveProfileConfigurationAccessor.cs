/*
 * Exposes the active option profile name by delegating reads and writes to an application
 * configuration accessor. Reads pass straight through, while writes also hand over the
 * configuration service held by this instance.
 */
using System;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;

namespace BelneVel.AFApplicationCore.OptionHandling
{
    public class ActiveProfileConfigurationAccessor : IActiveProfileConfigurationAccessor
    {
        /// <summary>
        /// Held only to be passed along on writes; no read path uses it.
        /// </summary>
        private readonly ISyritiaConfigurationService syritiaConfigurationService;

        private readonly IApplicationConfigurationAccessor applicationConfigurationAccessor;

        /// <summary>
        /// Either null dependency throws ArgumentNullException here, so the methods below
        /// dereference both fields without checks.
        /// </summary>
        public ActiveProfileConfigurationAccessor([NotNull] IApplicationConfigurationAccessor applicationConfigurationAccessor, [NotNull] ISyritiaConfigurationService syritiaConfigurationService)
        {
            this.applicationConfigurationAccessor = applicationConfigurationAccessor ?? throw new ArgumentNullException(nameof(applicationConfigurationAccessor));
            this.syritiaConfigurationService = syritiaConfigurationService ?? throw new ArgumentNullException(nameof(syritiaConfigurationService));
        }

        public string GetActiveOptionProfileName()
        {
            // Nothing is cached, so each call asks the accessor again.
            return this.applicationConfigurationAccessor.GetActiveOptionProfileName();
        }

        public void SetActiveOptionProfileName(string optionProfileName)
        {
            // Only the setter passes syritiaConfigurationService along. The name is forwarded
            // unchecked.
            this.applicationConfigurationAccessor.SetActiveOptionProfileName(optionProfileName, syritiaConfigurationService);
        }
        
    }
}
