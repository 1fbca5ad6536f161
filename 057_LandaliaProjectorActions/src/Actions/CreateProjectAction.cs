/*
 * Creates a new project through the templates manager at a given or generated path and opens it in
 * the object store. It then publishes the solution and its first cell in the generation context.
 * Execute obtains the target file from the replaceable GetFileInfo factory, which by default wraps
 * the path from GetProjectPath. An existing file is deleted when OverwriteExisting is set and
 * otherwise aborts the action. After creation the solution must report IsOpen, or the action
 * fails.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using System.IO;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.ProjectTemplatesHandling;

namespace Landalia.Projector.Actions.Actions
{
    internal class CreateProjectAction : ICreateProjectAction, IGeneratorAction
    {
        private readonly IObjectStore objectStore;
        private readonly IProjectTemplatesManager templatesManager;
        private readonly ISyritiaApplicationPathService pathService;
        private readonly ILogger logger = LoggerFactory.GetLogger<CreateProjectAction>();

        /// <summary>
        /// Filled lazily by the GetFileInfo getter; a value assigned through its setter replaces
        /// the default file lookup.
        /// </summary>
        private Func<IFileInfo> getFileInfo;

        public CreateProjectAction(IObjectStore objectStore, IProjectTemplatesManager templatesManager, [NotNull] ISyritiaApplicationPathService pathService)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException(nameof(objectStore));
            }

            if (templatesManager == null)
            {
                throw new ArgumentNullException(nameof(templatesManager));
            }

            if (pathService == null)
            {
                throw new ArgumentNullException(nameof(pathService));
            }

            this.objectStore = objectStore;
            this.templatesManager = templatesManager;
            this.pathService = pathService;
        }

        /// <inheritdoc />
        public void Execute(IGenerationContext context)
        {
            var fileInfo = GetFileInfo();
            if (fileInfo.Exists)
            {
                if (OverwriteExisting)
                {
                    // The old file is removed before the template manager creates the new project
                    // at the same path.
                    fileInfo.Delete();
                }
                else
                {
                    throw new GeneratorActionException($"The file {fileInfo.FullName} already edists");
                }
            }

            // ProjectName carries the full file path; the description text is fixed.
            var description = new ProjectTemplateDescription
            {
                ProjectName = fileInfo.FullName,
                Description = "New project description!",
            };

            templatesManager.CreateProject(description);
            // The freshly created file is opened by its full path, and the store's Solution is
            // then read back.
            objectStore.Solution.Open(fileInfo.FullName);
            var solution = objectStore.Solution;

            if (!solution.IsOpen)
            {
                throw new GeneratorActionException("The created solution could not be opened.");
            }

            logger.Info($"Created project at {fileInfo.FullName}.");

            context.Set(solution);
            // FirstOrDefault yields null when the project has no cell, and in that case null is
            // what gets stored.
            context.Set(solution.WorkingProject.Select<ICell>(true).FirstOrDefault(x => x != null));
        }

        public bool OverwriteExisting { get; set; }

        public string ProjectPath { get; set; }

        /// <summary>
        /// Internal so the file source can be swapped; the default factory is built on first read
        /// and kept.
        /// </summary>
        internal Func<IFileInfo> GetFileInfo
        {
            get { return getFileInfo ?? (getFileInfo = () => new FileInfoProxy(GetProjectPath())); }
            set { getFileInfo = value; }
        }

        private string GetProjectPath()
        {
            // An explicit ProjectPath is used as given, without any uniqueness check.
            if (!string.IsNullOrEmpty(ProjectPath))
            {
                return ProjectPath;
            }

            // Asks the path service for the UserProjects location and passes the Projects folder
            // under the user data path as its default.
            var directory = pathService.GetPath("UserProjects", Path.Combine(ApplicationPaths.UserDataPath, "Projects"));
            if (Directory.Exists(directory))
            {
                // Existing .wvs names without extension are handed to GetUniqueName with Project
                // as the base, so the new name does not clash with them.
                var uniqueProjectName =
                    Directory.GetFiles(directory, "*.wvs", SearchOption.TopDirectoryOnly)
                             .Select(Path.GetFileNameWithoutExtension)
                             .GetUniqueName("Project");

                return Path.Combine(directory, uniqueProjectName + ".wvs");
            }

            // When the directory does not exist yet, there are no names to clash with, so plain
            // Project.wvs is used.
            return Path.Combine(directory, "Project.wvs");
        }
    }
}
