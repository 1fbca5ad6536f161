/*
 * Collects report action providers in the order they are added, ignoring duplicates and rejecting
 * null, and exposes them read-only.
 */
using System.Collections.Generic;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;

namespace BelneVel.AFApplicationCore.Reporting
{
    class ReportingActionManager : IReportingActionManager
    {
        private readonly List<IReportingActionProvider> providers;
        
        public ReportingActionManager()
        {
            this.providers = new List<IReportingActionProvider>();
        }
        
        public IList<IReportingActionProvider> Providers
        {
            // AsReadOnly wraps the live list, so providers added later also show up in a view
            // returned earlier, but callers cannot change it.
            get { return this.providers.AsReadOnly(); }
        }

        public void AddProvider([NotNull] IReportingActionProvider provider)
        {
            if (provider == null)
            {
                throw new System.ArgumentNullException("provider");
            }

            // A provider already present by Equals is dropped without notice.
            if (!this.providers.Contains(provider))
            {
                this.providers.Add(provider);
            }
        }
    }
}
