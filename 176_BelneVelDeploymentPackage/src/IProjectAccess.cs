using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Syritia.Components;
using Syritia.ObjectStore;
using JetBrains.Annotations;

using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Access to projects on disk: the active, base and initial projects, plus installed but not
    /// yet activated packages.
    /// </summary>
    public interface IProjectAccess
    {

        string ActiveProjectPath { get; }
        string BaseProjectPath { get; }
        string InitialProjectPath { get; }

        string NotActivatedPackagePath { get; }

        IObjectStore ObjectStore { get; set; }

        IObjectStoreManager ObjectStoreManager { get; set; }

        string RootPath { get; set; }

        /// <summary>
        /// Converts a project file path from one format to another and returns the resulting path.
        /// </summary>
        string ConvertAszToWvs(string aszPath);

        /// <summary>
        /// Copies an existing project.
        /// </summary>
        /// <param name="projectInfo">The project to be copied.</param>
        /// <param name="newName">The name of the copied project.</param>
        /// <param name="overwrite">Overwrite, if projects exists.</param>
        /// <returns>Path of new project.</returns>
        string CopyProject(ProjectInfo projectInfo, string newName, bool overwrite);

        /// <summary>
        /// Overload that copies from a raw source path instead of a ProjectInfo. The overwrite flag
        /// behaves as in the other overload.
        /// </summary>
        string CopyProject(string sourcePath, string newName, bool overwrite);

        /// <summary>
        /// Creates a <see cref="ProjectInfo"/> instance from the given parameters.
        /// </summary>
        /// <param name="projectPath">The project path.</param>
        /// <param name="solutionMetaData">The solution meta data.</param>
        /// <returns>The newly create <see cref="ProjectInfo"/>.</returns>
        [NotNull]
        ProjectInfo CreatetProjectInfo([NotNull] string projectPath, ISolutionInfo solutionMetaData);

        void DeleteProject(ProjectInfo projectInfo);

        /// <summary>
        /// Extracts the solution file from the given package and places them in the same folder.
        /// </summary>
        /// <param name="packageFullname">The installation package.</param>
        /// <param name="overwrite">Overwrite, if exists.</param>
        /// <returns>Path to unpacked package.</returns>
        string ExtractSolutionFile(string packageFullname, bool overwrite);

        ProjectInfo GetActiveProjectInfo();

        IEnumerable<IOptionDescription> GetOptionsFromActiveProject();

        /// <summary>
        /// Gets the package file stream for given package.
        /// </summary>
        /// <param name="packageInfo">Package to open file for.</param>
        /// <returns>File stream of package.</returns>
        FileStream GetPackageFileStream(PackageInfo packageInfo);

        /// <summary>
        /// Gets the package manifest from the given directory path.
        /// </summary>
        /// <param name="path">The directory in which the manifest should be found.</param>
        /// <returns>The package manifest.</returns>
        PackageInfo GetPackageManifest(string path);

        /// <summary>
        /// Gets the path where the package file is found.
        /// </summary>
        /// <param name="manifest">The package manifest.</param>
        /// <returns>The package path.</returns>
        string GetPackagePath(PackageInfo manifest);

        /// <summary>
        /// Overload that resolves the package path inside the given directory instead of the
        /// default location.
        /// </summary>
        string GetPackagePath(PackageInfo manifest, string directory);

        /// <summary>
        /// Gets all installed packages from the given project.
        /// </summary>
        /// <param name="projectInfo">The project information.</param>
        /// <returns>All installed packages.</returns>
        PackageInfo[] GetPackages(ProjectInfo projectInfo);

        /// <summary>
        /// Returns the ProjectInfo for the project located at the given path.
        /// </summary>
        ProjectInfo GetProjectInfo(string projectPath);

        /// <summary>
        /// The flag lets the caller skip the registry lookup when deciding whether the project at
        /// the path is the active one.
        /// </summary>
        ProjectInfo GetProjectInfo(string projectPath, bool ignoreRegistryforActiveProject);

        /// <summary>
        /// Gets the project lease deployed date.
        /// </summary>
        /// <param name="projectInfo">The project information.</param>
        /// <param name="isPackage">if set to <c>true</c> [is package].</param>
        /// <returns>Date stored in lease file.</returns>
        DateTime GetProjectLeaseDeployedDate(ProjectInfo projectInfo, bool isPackage);

        /// <summary>
        /// Gets the full path of the given project.
        /// </summary>
        /// <param name="projectInfo">The project information.</param>
        /// <returns>The full path of the project.</returns>
        string GetProjectPath(ProjectInfo projectInfo);

        /// <summary>
        /// Gets the project path.
        /// </summary>
        /// <param name="projectName">The name of the project.</param>
        /// <returns>The project path.</returns>
        string GetProjectPath(string projectName);

        /// <summary>
        /// Gets all installed projects.
        /// </summary>
        /// <returns>List of all installed projects.</returns>
        IEnumerable<ProjectInfo> GetProjects();

        /// <summary>
        /// Checks if given project info is is active project and has correct root path.
        /// </summary>
        /// <param name="projectInfo">Project to check</param>
        /// <returns><see langword="true"/> if project is is active project, else <see langword="false"/>.</returns>
        bool IsActiveProject(ProjectInfo projectInfo);

        /// <summary>
        /// True for a project whose package is installed but has not been activated yet, which
        /// relates to NotActivatedPackagePath.
        /// </summary>
        bool IsNotActivatedPackage(ProjectInfo projectInfo);

        /// <summary>
        /// Determines whether the given package is valid.
        /// </summary>
        /// <param name="packageInfo">The package information.</param>
        /// <returns><c>true</c> if the package is valid; otherwise <c>false</c>.</returns>
        bool IsPackageValid(PackageInfo packageInfo);

        /// <summary>
        /// Overload that validates the package against the given path.
        /// </summary>
        bool IsPackageValid(PackageInfo packageInfo, string path);

        /// <summary>
        /// Overload that validates against an already opened PackageFile.
        /// </summary>
        bool IsPackageValid(PackageInfo packageInfo, PackageFile package);

		bool IsProjectInfoAvailable(ProjectInfo projectInfo);

        bool IsProjectKnown(string projectName);

        bool IsProjectNameValid(string projectName);

        void MergeCurrentFilesToProject(BelneVel.AtomsServicesInterfaces.IAtomsServices atomsServices, ProgressChangedEventHandler progressEvent);

        /// <summary>
        /// Tells callers whether UpdateProjectRoot must run.
        /// </summary>
        bool NeedProjectRootUpdate();

        void RenameProject(ProjectInfo projectInfo, string newName);

        void SetLocalDeviceId(string projectPath);

        void SetProjectDescription(string projectPath, string newDescription);

        void SetProjectIsPinned(string projectPath, bool isPinned);

        /// <summary>
        /// Try pattern: returns false when the project has no pending package, and packageInfo is
        /// then not meaningful.
        /// </summary>
        bool TryGetNotActivatedPackage(ProjectInfo projectInfo, out PackageInfo packageInfo);

        /// <summary>
        /// Updates the project root controller to use build system.
        /// </summary>
        void UpdateProjectRoot();

        Contracts.Version UpdateProjectVersion(ProjectInfo projectInfo);

    }
}
