using System.Collections.Generic;
using BelneVel.AFApplicationCore.Reporting;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnlineWorkVisual.ReportingProvider
{
    /// <summary>
    /// Provides actions for copying the WorkOnline system files.
    /// </summary>
    public class RepositoriesProvider : IReportingActionProvider
    {
        /// <summary>
        /// Creates a new instance of <see cref="RepositoriesProvider"/>
        /// </summary>
        /// <param name="repositoryManager">The WorkOnline repository manager.</param>
        public RepositoriesProvider(IRepositoryManager repositoryManager)
        {
            this.RepositoryManager = repositoryManager;
        }

        /// <summary>
        /// Gets the repository manager.
        /// </summary>
        /// <value>The repository manager.</value>
        public IRepositoryManager RepositoryManager { get; private set; }

        /// <inheritdoc/>
        public bool CanProvide()
        {
            // Always offered. A null repository manager is handled inside the action itself.
            return true;
        }

        /// <inheritdoc/>
        public IEnumerable<IReportAction> Provide()
        {
            // Exactly one action is produced, and it is created anew on every enumeration.
            yield return new CopyWorkOnlineSystemFiles(this.RepositoryManager);
        }
    }
}
