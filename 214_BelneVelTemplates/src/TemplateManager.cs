/*
 * Combines the templates of several providers into one lazily produced sequence, in provider
 * order, skipping a provider whose source cannot be read.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;

#endregion

namespace BelneVel.Templates
{
    public class TemplateManager : ITemplateManager
    {
        #region Constructors and Destructors

        /// <summary>
        /// A null list throws at once; an empty list just yields no templates.
        /// </summary>
        public TemplateManager([NotNull] IList<ITemplateProvider> providers)
        {
            if (providers == null)
            {
                throw new System.ArgumentNullException(nameof(providers));
            }

            Providers = providers;
        }

        #endregion

        #region Public Properties

        public IList<ITemplateProvider> Providers { get; private set; }

        #endregion

        #region Public Methods and Operators

        public IEnumerable<ITemplate> GetTemplates(InsertionContext context)
        {
            foreach (var provider in Providers)
            {
                IEnumerable<ITemplate> templatesOfProvider;
                try
                {
                    // ToList forces the provider's own lazy work to run here, so its exception is
                    // caught inside this try; C# does not allow yield return inside a try that has
                    // a catch.
                    templatesOfProvider = provider.GetTemplates(context).ToList();
                }
                catch (TemplateSourceNotAvailableException e)
                {
                    // Only this exception type skips a provider; any other exception propagates to
                    // whoever enumerates.
                    DebugLogger.WriteInfo("BelneVel.Templates", $"Could not load templates from provider {provider.GetType()}: {e}");
                    continue;
                }

                foreach (var template in templatesOfProvider)
                {
                    yield return template;
                }
            }
        }

        #endregion
    }
}
