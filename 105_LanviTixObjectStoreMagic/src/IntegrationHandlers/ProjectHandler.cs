/*
 * Manages the one project that the main object store shows: it finds or builds it for a mapped
 * directory and layout name, opens it together with default catalogs, saves and redeploys it as a
 * package, and closes it. A second object store, created in the constructor, does the side work so
 * the main store's open solution is never touched by it: creating new solutions, opening copied
 * packages so they are unpacked, and packing a layout file into a package. Working project files
 * live in ApplicationPaths.TempPath under the package's base name, while deployed packages live in
 * the mapped directory, and EnsureOpenProject and SaveProject each leave at most one package
 * there. The isTemporaryProject flag, set by EnsureOpenProject, changes what SaveProject and
 * CloseProject do with the working file.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Landalia.Logging;
using LanviTix.ObjectStoreMagic.Contracts;
using LanviTix.ProgrammingCore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO;
using Utils = LanviTix.ObjectStoreMagic.Utils;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.IntegrationHandlers
{
    /// <summary>
    /// Exported through MEF, so it is built by the ImportingConstructor below with its arguments
    /// supplied by the container.
    /// </summary>
    [Export(typeof(IProjectHandler))]
    internal class ProjectHandler : IProjectHandler
    {
        /// <summary>
        /// Used only for the warnings written when EnsureOnlyOneProjectFile deletes or renames
        /// packages.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ProjectHandler>();

        #region Non-public instance fields

        /// <summary>
        /// Bound to helperObjectStore when it is built, so solutions it creates appear in the
        /// helper store and not in the main one.
        /// </summary>
        private readonly ICreateNewSolutionCommand createSolutionCommand;

        /// <summary>
        /// A separate store instance from IObjectStoreManager.Create; every use opens a solution,
        /// works on it and closes it again before returning.
        /// </summary>
        private readonly IObjectStore helperObjectStore;

        private readonly IMessageService messageService;

        /// <summary>
        /// The store whose Solution is the project the rest of the program sees; IsProjectOpen and
        /// all save and close calls go through it.
        /// </summary>
        private readonly IObjectStore objectStore;

        private readonly IUrlHelper urlHelper;

        /// <summary>
        /// True only for a project freshly created under the layout name "unnamed"; CloseProject
        /// then deletes its working file, and SaveProject moves it to a proper path and clears the
        /// flag.
        /// </summary>
        private bool isTemporaryProject;

        /// <summary>
        ///     The platform version, that is the version of workvisual.
        /// </summary>
        private string platformVersionValue;

        #endregion

        [ImportingConstructor]
        public ProjectHandler(
            [Import] ISyritiaComponentFramework componentFramework,
            IMessageService messageService,
            IUrlHelper urlHelper)
        {
            this.messageService = messageService;
            this.urlHelper = urlHelper;
            this.objectStore = componentFramework.GetService<IObjectStore>();
            // The helper store has to exist before the next statement, because the create command
            // is fetched for that store.
            this.helperObjectStore = componentFramework.GetService<IObjectStoreManager>().Create();
            createSolutionCommand = componentFramework.GetService<ICommandProvider>()
                                                      .GetCommand<ICreateNewSolutionCommand>(helperObjectStore);
        }

        #region Non-public members

        #region IProjectHandler implementation

        public bool IsProjectOpen { get { return objectStore.Solution.IsOpen; } }

        /// <summary>
        /// Does nothing when no solution is open; the connection string is read before Close
        /// because it is the working file that may have to be deleted afterwards.
        /// </summary>
        public void CloseProject()
        {
            if (!objectStore.Solution.IsOpen)
            {
                return;
            }

            var workingProjectFilePath = objectStore.Solution.ConnectionString;
            objectStore.Solution.Close();

            if (isTemporaryProject)
            {
                workingProjectFilePath.DeleteIfExisting(true);
            }
        }

        /// <summary>
        /// Example: directory D and layout "Cell1" give the package D\Cell1 plus the deployed
        /// extension and the working file TempPath\Cell1 plus the project extension. An existing
        /// package is unpacked into the working file; otherwise a new solution is built there with
        /// the helper store, and either way the main store opens the working file.
        /// </summary>
        public void EnsureOpenProject(string wovMappedProjectDirectory, string layoutName)
        {
            PathUtility.CreateDirectory(wovMappedProjectDirectory);

            var projectFilePath = GetDeployedProjectFilePath(wovMappedProjectDirectory, layoutName);

            // Runs before File.Exists so that a stray package under another name has already been
            // renamed to the expected path and is used instead of building a new solution.
            EnsureOnlyOneProjectFile(wovMappedProjectDirectory, projectFilePath);

            string localProjectFilePath;

            if (File.Exists(projectFilePath))
            {
                localProjectFilePath = ExtractDeployedProjectFile(projectFilePath);
                isTemporaryProject = false;
            }
            else
            {
                localProjectFilePath = GetProjectFilePath(projectFilePath);
                // Removes a leftover working file from an earlier session before the create
                // command writes to that path.
                localProjectFilePath.DeleteIfExisting(true);

                // Any other layout name also gets a new solution, but it is kept on close.
                isTemporaryProject = layoutName == "unnamed";

                // Creation, initialisation and the version stamp happen inside one transaction on
                // the helper store, ended by EndUpdate before the using block disposes it.
                using (var osTrans = new OsTrans(helperObjectStore, "Create solution for LANDALIA.Sim scene"))
                {
                    createSolutionCommand.DeleteExistingSolution = true;
                    createSolutionCommand.Path = localProjectFilePath;
                    createSolutionCommand.Execute();

                    new BelneVel.AtomsServices.Commands.InitializeSolutionCommand(helperObjectStore, true, true)
                       .Execute();

                    SetWorkVisualPlatformVersion(helperObjectStore);

                    osTrans.EndUpdate();
                }

                // Saving and closing the helper here writes the new file and frees it before the
                // main store opens the same path below.
                helperObjectStore.Solution.Save();
                helperObjectStore.Solution.Close();
            }

            OpenProject(localProjectFilePath);
        }

        /// <summary>
        ///     Verifies that there is exactly one project package in the given directory and its name matches the hint.
        /// </summary>
        private void EnsureOnlyOneProjectFile(string directory, string hintName)
        {
            // Only the top level of the directory is searched, for files ending in the deployed
            // project extension.
            var projectPackages = Directory.GetFiles(directory,
                "*" + objectStore.Configuration.DeployedProjectExtension, SearchOption.TopDirectoryOnly);

            // hintName is a full path, compared without case against the full paths from GetFiles;
            // without a match the first file returned is kept. Example: files a and b with hint c
            // keeps a, deletes b and renames a to c.
            var projectFilePath = projectPackages.FirstOrDefault(
                                                     c => hintName.Equals(c,
                                                         StringComparison.InvariantCultureIgnoreCase))
                                  ?? projectPackages.FirstOrDefault();

            // An empty directory needs no cleanup; the caller then builds a new solution.
            if (projectFilePath == null) { return; }

            // now make sure there is only one project file in the folder. delete extra files.
            foreach (var f in projectPackages.Except(new[] { projectFilePath }))
            {
                Logger.Warn($"Delete extra project file '{f}' from pack folder");
                f.DeleteIfExisting();
            }

            // This comparison is case-sensitive, so a file matched above only by ignoring case
            // still goes through File.Move.
            if (hintName != projectFilePath)
            {
                Logger.Warn($"Rename project file '{projectFilePath}' to '{hintName}' and use it.");
                File.Move(projectFilePath, hintName);
            }
        }

        /// <summary>
        /// An open failure is reported to the message service instead of being thrown, and the
        /// default catalogs are still ensured afterwards.
        /// </summary>
        public void OpenProject(string projectFilePath)
        {
            try
            {
                objectStore.Solution.Open(projectFilePath);
            }
            catch (Exception e)
            {
                messageService.AppendMessage(
                    "Error when opening wov project from '" + projectFilePath + "'" + Environment.NewLine + e.Message,
                    MessageLevel.Error, true);
            }

            EnsureDefaultCatalogsAreOpen();
        }

        /// <summary>
        /// Example: directory D and layout "Cell1" give D\Cell1 followed by the configured deployed
        /// extension.
        /// </summary>
        public string GetDeployedProjectFilePath(string wovMappedProjectDirectory, string layoutName)
        {
            return Path.Combine(wovMappedProjectDirectory,
                layoutName + objectStore.Configuration.DeployedProjectExtension);
        }

        public void SaveProject(string wovMappedDirectory, string layoutName)
        {
            string projectPackageFilePath = GetDeployedProjectFilePath(wovMappedDirectory, layoutName);
            // A temporary project, or one whose solution name differs from layoutName ignoring
            // case, is saved under a new working path; otherwise only unsaved changes are written.
            if (isTemporaryProject || !objectStore.Solution.Name.Equals(layoutName, StringComparison.InvariantCultureIgnoreCase))
            {
                // Aquire correct project file paths
                var temporaryProjectFile = objectStore.Solution.ConnectionString;
                var workingProjectFilePath = GetProjectFilePath(projectPackageFilePath);
                // If the current file already sits at the target path, SaveAs goes to a fresh
                // random folder under TempPath instead, so the delete below removes the old file
                // and not the one just written.
                if (temporaryProjectFile.Equals(workingProjectFilePath, StringComparison.InvariantCultureIgnoreCase))
                {
                    workingProjectFilePath = Path.Combine(
                        ApplicationPaths.TempPath,
                        Path.GetRandomFileName(),
                        GetProjectFileName(projectPackageFilePath));
                }

                // Move from temporary file to working file
                workingProjectFilePath.DeleteIfExisting(true);
                objectStore.Solution.SaveAs(workingProjectFilePath);
                temporaryProjectFile.DeleteIfExisting(true);
                isTemporaryProject = false;
            }
            else if (objectStore.Solution.IsDirty)
            {
                objectStore.Solution.Save();
            }

            // First delete eventually existing old deployed projects, so we can deploy a new one.
            foreach (var f in Directory.GetFiles(wovMappedDirectory, "*" + objectStore.Configuration.DeployedProjectExtension))
            {
                f.DeleteIfExisting(true);
            }

            objectStore.Solution.Deploy(projectPackageFilePath);
        }

        /// <summary>
        /// Works only on the helper store and leaves it closed. The returned path is the compressed
        /// path with the project extension, e.g. folder\a plus the project extension for folder\a
        /// plus any extension; a null Uri skips the packing.
        /// </summary>
        public string TransformProjectAndPackLayout(string compressedProjectFilePath, Uri applicationLayoutUri)
        {
            // The extracted normal project file will be now also packed, delete this file.
            var workVisualProjectFilePath = Path.ChangeExtension(
                compressedProjectFilePath,
                this.objectStore.Configuration.ProjectExtension);

            workVisualProjectFilePath.DeleteIfExisting(true);

            this.helperObjectStore.Solution.Open(compressedProjectFilePath);
            if (applicationLayoutUri != null)
            {
                PackLayoutIntoProject(helperObjectStore, applicationLayoutUri);
            }

            this.helperObjectStore.Solution.Close();

            return workVisualProjectFilePath;
        }

        /// <summary>
        ///     Adds a library to the solution, if not yet present.
        /// </summary>
        private void EnsureCatalogIsOpen(string catalogName, ICatalogService catalogService, string catalogExtension)
        {
            // A catalog already in the solution, matched by key ignoring case, is left alone.
            if (this.objectStore.Solution.Catalogs.Keys.Any(
                n => n.Equals(catalogName, StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            // The path is the catalogs folder, a backslash, the name and the catalog extension.
            string catalogPath = catalogService.GetCatalogsPath() + "\\" + catalogName + catalogExtension;

            // A missing catalog yields only a warning; the project stays open without it.
            if (!File.Exists(catalogPath))
            {
                messageService.AppendMessage(
                    "Default catalog '" + catalogName + "' could not be found. Some functions will not be available.",
                    MessageLevel.Warning);
                return;
            }

            try
            {
                // Errors while adding are reported as messages and not thrown, so the next catalog
                // is still tried.
                catalogService.AddCatalog(catalogPath);
            }
            catch (Exception e)
            {
                messageService.AppendMessage(
                    "Error adding default catalog '" + catalogName + "'" + Environment.NewLine + e.Message,
                    MessageLevel.Error, true);
            }
        }

        /// <summary>
        ///     Tries adding default catalogs (like LandaliaControllers or ExternalKinematics) which will then be in relative path
        ///     mappings.
        /// </summary>
        private void EnsureDefaultCatalogsAreOpen()
        {
            // The three catalogs are tried in this order, each one independently of whether the
            // previous one could be added.
            var catalogService = Utils.GetAfService<ICatalogService>();

            var catalogExtension = objectStore.Configuration.CatalogExtension;
            EnsureCatalogIsOpen("LandaliaControllers", catalogService, catalogExtension);
            EnsureCatalogIsOpen("Robots", catalogService, catalogExtension);
            EnsureCatalogIsOpen("ExternalKinematics", catalogService, catalogExtension);
        }

        private string ExtractDeployedProjectFile(string deployedProjectFilePath)
        {
            // Null, empty or whitespace paths raise ArgumentException with the parameter name as
            // its message.
            if (string.IsNullOrWhiteSpace(deployedProjectFilePath)) { throw new ArgumentException(nameof(deployedProjectFilePath)); }

            string workingProjectFilePath = GetProjectFilePath(deployedProjectFilePath);

            // FileUtility.Copy fails, if the destination file exists with different file name.
            string extractedDeployedProjectFilePath =
                deployedProjectFilePath.CopyIfExisting(Path.GetDirectoryName(workingProjectFilePath));

            // we prepare a location where we will extract the file contents
            workingProjectFilePath.DeleteIfExisting(true);
            // The working path was deleted just before, so opening and closing the copy in the
            // helper store is what is expected to write the working file that is returned.
            helperObjectStore.Solution.Open(extractedDeployedProjectFilePath);
            helperObjectStore.Solution.Close();

            // Only the temporary copy is removed; the original package in the mapped directory
            // stays.
            extractedDeployedProjectFilePath.DeleteIfExisting(true);
            return workingProjectFilePath;
        }

        /// <summary>
        /// Keeps only the base name of the hint and adds the project extension, e.g. a path ending
        /// in Cell1 plus any extension gives Cell1 plus the project extension.
        /// </summary>
        private string GetProjectFileName(string hintFileName)
        {
            return Path.GetFileNameWithoutExtension(hintFileName) + objectStore.Configuration.ProjectExtension;
        }

        /// <summary>
        /// Every working file goes directly into TempPath, so packages with the same base name in
        /// different directories map to the same working path.
        /// </summary>
        private string GetProjectFilePath(string deployedProjectFilePath)
        {
            return Path.Combine(ApplicationPaths.TempPath, GetProjectFileName(deployedProjectFilePath));
        }

        /// <summary>
        /// The store must also implement IArchiveFolder, and the Uri must resolve to a local path;
        /// otherwise a warning is posted and nothing is written. The layout is stored as
        /// 3DScene\__layout with the source file's extension and the solution is saved.
        /// </summary>
        private void PackLayoutIntoProject(IObjectStore tempObjectStore, Uri uri)
        {
            var archiveFolder = tempObjectStore as IArchiveFolder;
            if (archiveFolder == null)
            {
                messageService.AppendMessage(
                    "Cannot create folder to save layout to project.",
                    MessageLevel.Warning);
                return;
            }

            var path = urlHelper.UrlToLocalPath(uri);
            if (string.IsNullOrWhiteSpace(path))
            {
                messageService.AppendMessage("Cannot pack layout to exported project.", MessageLevel.Warning);
                return;
            }

            IArchiveFile archiveFile = archiveFolder.CreateFile(@"3DScene\__layout" + Path.GetExtension(path));
            ExternalFilesUtilities.CopyFiles(new FileInfo(path), archiveFile);

            tempObjectStore.Solution.Save();
        }

        private void SetWorkVisualPlatformVersion(IObjectStore theObjectStore)
        {
            var metaInfo = ((ISolutionInfoService)theObjectStore.Solution).GetMetadata();
            // The version string is looked up at most once per handler, on first use, and then
            // reused from platformVersionValue.
            metaInfo.SetExtendedInfoField(SolutionMetadataManager.PredefinedFields.PlatformVersion,
                this.platformVersionValue ?? (this.platformVersionValue = GetPlatformVersionAttributeValue()),
                false);

            metaInfo.Save();
        }

        /// <summary>
        ///     Reads the assembly attribute "AssemblyPlatformVersion" from the workvisual exe to which the version atom is
        ///     bound.
        /// </summary>
        /// <returns>The platform version, i.e. the version that shall be written to the solution.</returns>
        string GetPlatformVersionAttributeValue()
        {
            // The attribute is matched by its short type name only and must have exactly one
            // constructor argument.
            const string versionInfoAttributeName = "AssemblyPlatformVersionAttribute";
            string defaultPlatformVersion = "5.0.0.0";

            try
            {
                string wovExeName = "wvsr.exe";

                // The executable is looked for in the folder of the assembly that defines
                // IObjectStore.
                var directoryName = Path.GetDirectoryName(typeof(IObjectStore).Assembly.Location) ?? string.Empty;

                string wovDirectoryName = Path.Combine(directoryName, wovExeName);
                // A missing file, a missing attribute or any exception below all give the default
                // version.
                if (!File.Exists(wovDirectoryName)) { return defaultPlatformVersion; }

                var wovExe = Assembly.LoadFile(wovDirectoryName);

                var platformVersionAttribute = wovExe.CustomAttributes.FirstOrDefault(
                    a => a.AttributeType.Name == versionInfoAttributeName && a.ConstructorArguments.Count == 1);

                return (string)platformVersionAttribute?.ConstructorArguments[0].Value ?? defaultPlatformVersion;
            }
            catch (Exception)
            {
                return defaultPlatformVersion;
            }
        }

        #endregion

        #endregion
    }
}
