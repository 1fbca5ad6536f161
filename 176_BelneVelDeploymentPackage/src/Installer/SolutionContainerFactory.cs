/*
 * Builds solution containers for three roles of a ProjectInstallationSession: the package's own
 * project ("New"), the active project ("Current") and the base project ("Base"). Each public
 * method returns null when no container applies, such as a missing project or a path equal to
 * another container's. The Current and Base methods each compare against the other's slot on the
 * session, so their results depend on which one was stored first. Creation ends in a path-based
 * step that accepts only existing .asz or .wvs files.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.DeploymentPackage.Installer.Implementation;

namespace BelneVel.DeploymentPackage.Installer
{
    public class SolutionContainerFactory : ISolutionContainerFactory
    {
        private readonly IServiceProvider serviceProvider;
        private readonly IProjectAccess projectAccess;

        /// <summary>
        /// Both dependencies are required; a null argument raises ArgumentNullException.
        /// </summary>
        public SolutionContainerFactory([NotNull] IServiceProvider serviceProvider, [NotNull] IProjectAccess projectAccess)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            if (projectAccess == null)
            {
                throw new ArgumentNullException("projectAccess");
            }

            this.serviceProvider = serviceProvider;
            this.projectAccess = projectAccess;
        }

        public ISolutionContainer CreateNewFileContainer(ProjectInstallationSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // Uses the session's own ProjectInfo, whose Path may be resolved and written back by
            // CreateFileContainer.
            return CreateFileContainer(session, session.GetProjectInfo<ProjectInfo>(), "New");
        }

        public ISolutionContainer CreateActiveFileContainer(ProjectInstallationSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            var activeProjectAccess = projectAccess;
            ProjectInfo activeProjectInfo = activeProjectAccess.GetActiveProjectInfo();
            if (activeProjectInfo == null)
            {
                // no project is yet activated
                return null;
            }

            // When the package overrides the active project, the container is built from
            // @Backup.wvs beside the active project file, e.g. D:\proj\main.wvs gives
            // D:\proj\@Backup.wvs. The identity checks below are then skipped.
            if (session.PackageWillOverrideActiveProject)
            {
                // the backup solution from the base solution directory
                string backupPath = Path.Combine(Path.GetDirectoryName(activeProjectAccess.ActiveProjectPath), "@Backup.wvs");
                return CreateFileContainer(backupPath, activeProjectInfo, "Current");
            }

            // Paths are compared case-insensitively here and in the following checks.
            if (session.GetProjectInfo<ProjectInfo>().Path.Equals(activeProjectInfo.Path, StringComparison.OrdinalIgnoreCase))
            {
                // new and active project are identical
                return null;
            }

            if (session.BaseFileContainer != null && session.BaseFileContainer.ProjectInfo != null && session.BaseFileContainer.ProjectInfo.Path.Equals(activeProjectInfo.Path, StringComparison.OrdinalIgnoreCase))
            {
                // base file container is identical to active project
                return null;
            }

            return CreateFileContainer(session, activeProjectInfo, "Current");
        }

        public ISolutionContainer CreateBaseFileContainer(ProjectInstallationSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            var participantAccess = projectAccess;
            ProjectInfo baseProjectInfo = participantAccess.GetProjectInfo(participantAccess.BaseProjectPath);
            if (baseProjectInfo == null)
            {
                // no base project exists
                return null;
            }

            if (session.GetProjectInfo<ProjectInfo>().Path.Equals(baseProjectInfo.Path, StringComparison.OrdinalIgnoreCase))
            {
                // new and base project are identical
                return null;
            }

            // Compares against the active container already stored on the session; if it is
            // absent, a new base container is created below.
            if (session.CurrentFileContainer != null && session.CurrentFileContainer.ProjectInfo != null && session.CurrentFileContainer.ProjectInfo.Path.Equals(baseProjectInfo.Path, StringComparison.OrdinalIgnoreCase))
            {
                // active project file container is identical to base file container
                ISolutionContainer currentFileContainer = session.CurrentFileContainer;
                // remove current file container from session, because in this case
                // the active file container and the base file container are identical
                session.CurrentFileContainer = null;
                // The same container moves from the session's current slot to the base role, so
                // the session does not hold it twice.
                return currentFileContainer;
            }

            return CreateFileContainer(session, baseProjectInfo, "Base");
        }

        private string GetProjectPathAndExtractSolutionFileIfRequired(ProjectInstallationSession session, ProjectInfo projectInfo)
        {
            var access = projectAccess;
            string path;
            PackageInfo notActivatedPackage;

            // A package not yet activated takes precedence over the project path from
            // projectAccess. Extraction overwrites when the package overrides either the active or
            // an existing project.
            if (access.TryGetNotActivatedPackage(projectInfo, out notActivatedPackage))
            {
                // there exists a new installed package which has to be verified (but is not activated yet)
                path = ExtractSolutionFile(session, notActivatedPackage, session.PackageWillOverrideActiveProject || session.PackageWillOverrideExistingProject);
            }
            else
            {
                path = access.GetProjectPath(projectInfo);
                // Example: a missing D:\proj\main.wvs is replaced by D:\proj\main.asz; if that
                // file is also missing, the path-based CreateFileContainer later returns null.
                if (!string.IsNullOrEmpty(path) && !File.Exists(path) && ".wvs".Equals(Path.GetExtension(path), StringComparison.OrdinalIgnoreCase))
                {
                    // in this special case no solution file could be distinguished
                    // last try is to still use the .asz solution file
                    path = Path.ChangeExtension(path, ".asz");
                }
            }

            return path;
        }

        private string ExtractSolutionFile(ProjectInstallationSession session, PackageInfo packageInfo, bool overwrite)
        {
            var access = projectAccess;

            // Only packageInfo is null-checked; extraction itself uses
            // projectAccess.NotActivatedPackagePath.
            if (packageInfo == null || packageInfo.ProjectInfo == null)
            {
                throw new ArgumentNullException(packageInfo == null ? "packageInfo" : "packageInfo.ProjectInfo");
            }

            // Reset first, so session.PackagePath holds a package path only when extraction
            // returned a file path.
            session.PackagePath = string.Empty;
            string packagePath = access.NotActivatedPackagePath;
            string filePath = access.ExtractSolutionFile(packagePath, overwrite);
            if (!string.IsNullOrEmpty(filePath))
            {
                session.PackagePath = packagePath;
            }

            return filePath;
        }

        private ISolutionContainer CreateFileContainer(ProjectInstallationSession session, ProjectInfo projectInfo, string displayName)
        {
            if (projectInfo == null)
            {
                throw new ArgumentNullException("projectInfo");
            }

            if (string.IsNullOrEmpty(projectInfo.Path))
            {
                // project file not accessible (this may happen if an old package is checked)
                string projectPathOrSolutionFile = GetProjectPathAndExtractSolutionFileIfRequired(session, projectInfo);
                // Writes the resolved path into the ProjectInfo that was passed in, so the
                // caller's object changes even if no container is created.
                projectInfo.Path = projectPathOrSolutionFile;
            }

            if (!string.IsNullOrEmpty(projectInfo.Path))
            {
                return CreateFileContainer(projectInfo.Path, projectInfo, displayName);
            }

            return null;
        }

        private ISolutionContainer CreateFileContainer(string path, ProjectInfo projectInfo, string displayName)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path");
            }

            // A missing file yields null rather than an exception; only an empty path throws.
            if (!File.Exists(path))
            {
                return null;
            }

            string extension = Path.GetExtension(path);
            string lowerInvariant = extension != null ? extension.ToLowerInvariant() : string.Empty;
            // The extension is compared in lower case, so .WVS and .Asz are accepted; any other
            // extension gives null.
            if (lowerInvariant == ".asz" || lowerInvariant == ".wvs")
            {
                return new SolutionContainer(path, projectInfo, serviceProvider, displayName);
            }

            return null;
        }
    }
}
