/*
 * Adds WorkOnline repository state to a report. For each repository from the manager, CreateItem
 * saves the repository, creates directory\WorkOnline\<repository name>, and copies
 * Modifications.xml, Connections.xml and actions.log from the repository root into it when they
 * exist.
 */
using System;
using System.IO;
using BelneVel.AFApplicationCore.Reporting;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnlineWorkVisual.ReportingProvider
{

    /// <summary>
    /// Copies the WorkOnline system files to the repository
    /// folder to include them in the report.
    /// </summary>
    public class CopyWorkOnlineSystemFiles : IReportAction
    {
        /// <summary>
        /// Creates a new instance of <see cref="CopyWorkOnlineSystemFiles"/>
        /// </summary>
        /// <param name="repositoryManager">The repository manager.</param>
        public CopyWorkOnlineSystemFiles(IRepositoryManager repositoryManager)
        {
            this.RepositoryManager = repositoryManager;
        }

        /// <inheritdoc />
        public void CreateItem(string directory, IReportLog log)
        {
            // Without a manager nothing is created, not even the WorkOnline folder.
            if (this.RepositoryManager is null)
            {
                return;
            }

            DirectoryInfo woFolder = new DirectoryInfo(Path.Combine(directory, "WorkOnline"));
            if (!woFolder.Exists)
            {
                woFolder.Create();
            }

            foreach (var repository in this.RepositoryManager.GetAllRepositories())
            {
                // The repository is saved before its files are read, so the copies reflect its
                // current state.
                repository.Save();

                FileInfo actionsFile = new FileInfo(Path.Combine(repository.RootPath, "actions.log"));
                FileInfo connectionsFile = new FileInfo(Path.Combine(repository.RootPath, "Connections.xml"));
                FileInfo modificationsFile = new(Path.Combine(repository.RootPath, "Modifications.xml"));

                var repositoryFolder = new DirectoryInfo(Path.Combine(woFolder.FullName, repository.Name));
                if (!repositoryFolder.Exists)
                {
                    repositoryFolder.Create();
                }

                if (modificationsFile.Exists)
                {
                    // CopyTo without overwrite throws IOException if the destination already
                    // exists, for example when two repositories share a name or the report
                    // directory already holds these files.
                    modificationsFile.CopyTo(Path.Combine(repositoryFolder.FullName, modificationsFile.Name));
                }

                if (connectionsFile.Exists)
                {
                    connectionsFile.CopyTo(Path.Combine(repositoryFolder.FullName, connectionsFile.Name));
                }

                if (actionsFile.Exists)
                {
                    actionsFile.CopyTo(Path.Combine(repositoryFolder.FullName, actionsFile.Name));
                }
            }
        }

        /// <summary>
        /// Gets the repository manager.
        /// </summary>
        /// <value>The repository manager.</value>
        public IRepositoryManager RepositoryManager { get; private set; }
    }
}
