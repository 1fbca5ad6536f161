/*
 * Hosts the projector in the component framework. When framework startup completes, it builds a
 * dependency container that both entry points use. CreateProject reads a cell model file, enhances
 * it with ModelProcessor, turns it into an action tree, adjusts that tree from the command-line
 * arguments and runs it on the ExecutionEngine, mapping any failure to a return code.
 * ExportCatalogElements checks an optional output path and hands the work to the catalog exporter
 * by element type. Both entry points resolve services from the container, so they must run after
 * StartupCompleted has fired.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using ConsoLovers.ConsoleToolkit.Core;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using Landalia.Logging;
using ILogger = Landalia.Logging.ILogger;
using LoggerFactory = Landalia.Logging.LoggerFactory;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.Commands.CreateProject;
using Landalia.Projector.Commands.ExportCatalog;
using Landalia.Projector.Logic;
using Landalia.Projector.Model;

namespace Landalia.Projector
{
    /// <summary>
    ///     Implement an application
    /// </summary>
    public class ProjectorComponent : SyritiaComponent, IMessageLogs2, IProjector
    {
        /// <summary>
        /// Static, so it is shared by every instance: once any EndProgram call sets it, later calls
        /// skip the key prompt.
        /// </summary>
        private static bool exiting;
        private readonly ILogger logger = LoggerFactory.GetLogger<ProjectorComponent>();
        /// <summary>
        /// Null until ComponentFrameworkStartupCompleted runs, and every Resolve call in this class
        /// needs it set.
        /// </summary>
        private Container container;


        #region IProjector Members

        public void ClearMessageLog(string category)
        {
        }

        /// <summary>
        /// Each call returns a new SimpleMessageLog, which discards every message; ClearMessageLog
        /// and both Show overloads do nothing.
        /// </summary>
        public IMessageLog2 GetMessageLog(string category)
        {
            return new SimpleMessageLog(category);
        }
        
        public void Show() { }

        public void Show(string category) { }

        #endregion

        /// <summary>
        /// Returns ExecutionSuccessful when the action tree runs through, ErrorCreatingProject when
        /// the input cannot be read, or the code ProjectorExceptionHandler picks for an exception
        /// thrown while the tree is built or run. Every one of these returns goes through
        /// EndProgram, so WaitForKey is honoured.
        /// </summary>
        public int CreateProject(CreateProjectArguments arguments)
        {
            var cell = GetCellModel(arguments.Input);
            if (cell == null)
            {
                return EndProgram(ProjectorReturnCodes.ErrorCreatingProject, arguments.WaitForKey);
            }

            // Model processing sits outside the try block, so an exception thrown here is not
            // turned into a return code and leaves this method.
            var modelProcessor = new ModelProcessor();
            cell = modelProcessor.Process(cell);

            logger.Trace("Processed / Enhanced cell model");

            try
            {
                var actionFactory = container.Resolve<IActionFactory>();
                var actionTree = actionFactory.CreateActionTree(cell);

                // Must run after the tree is built and before execution, because it edits the
                // create-project action and appends the save and close steps.
                ApplyArguments(actionTree, arguments);

                var engine = container.Resolve<ExecutionEngine>();
                engine.Execute(actionTree, new GenerationContext());
                ProjectorBanner();
                return EndProgram(ProjectorReturnCodes.ExecutionSuccessful, arguments.WaitForKey);
            }
            catch (GeneratorActionException ex)
            {
                // GeneratorActionException is caught first only to get its own log text; both
                // catch branches map the exception to an exit code the same way.
                logger.Error("Error while creating the project", ex);
                var errorCode = ProjectorExceptionHandler.HandleException(ex);
                return EndProgram(errorCode, arguments.WaitForKey);
            }
            catch (Exception ex)
            {
                logger.Error("Unknown error", ex);
                int errorCode = ProjectorExceptionHandler.HandleException(ex);
                return EndProgram(errorCode, arguments.WaitForKey);
            }
        }

        /// <summary>
        /// Any failure is logged and turned into null, which CreateProject reports as
        /// ErrorCreatingProject. This covers a null or empty path rejected by Path.GetFullPath as
        /// well as a parse error.
        /// </summary>
        private Cell GetCellModel(string filePath)
        {
            try
            {
                var path = Path.GetFullPath(filePath);
                return Cell.Parser.FromFile(path);
            }
            catch (Exception ex)
            {
                logger.Error("Error while reading input", ex);
                return null;
            }
        }

        /// <summary>
        /// A null or empty FilePath skips validation and is passed to the exporter unchanged. This
        /// method does not go through EndProgram, so it never waits for a key.
        /// </summary>
        public int ExportCatalogElements(ExportCatalogArguments arguments)
        {
            if (!string.IsNullOrEmpty(arguments.FilePath))
            {
                if (!IsExportPathValid(arguments))
                {
                    return ProjectorReturnCodes.CatalogsToExportFailedWritingExportFile;
                }
            }

            var exporter = container.Resolve<ICatalogExporter>();
            var projectorReturnCode = ProjectorReturnCodes.ExecutionSuccessful;
            // A Type value other than the four listed matches no case and returns
            // ExecutionSuccessful without exporting anything.
            switch (arguments.Type)
            {
                case CatalogElementType.Controllers:
                    projectorReturnCode = exporter.ExportControllers(arguments);
                    break;
                case CatalogElementType.Robots:
                case CatalogElementType.ExternalKinematics:
                case CatalogElementType.RobotsAndExtKins:
                    projectorReturnCode = exporter.ExportKinematicMachines(arguments);
                    break;
            }
            return projectorReturnCode;
        }
        #region overrides of SyritiaComponent

        /// <summary>
        /// The container is built later, in the StartupCompleted handler, once the whole framework
        /// has started, so its registrations can use ComponentFramework.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            ComponentFramework.StartupCompleted += ComponentFrameworkStartupCompleted;
        }

        #endregion

        /// <summary>
        /// Prints a cyan banner to the console; it is called only after a successful CreateProject
        /// run.
        /// </summary>
        private static void ProjectorBanner()
        {
            var console = new ConsoleProxy();
            console.WriteLine();
            console.WriteLine(@"Thank you for flying with", ConsoleColor.Cyan);
            console.WriteLine(@"██████╗ ██████╗  ██████╗      ██╗███████╗ ██████╗████████╗ ██████╗ ██████╗", ConsoleColor.Cyan);
            console.WriteLine(@"██╔══██╗██╔══██╗██╔═══██╗     ██║██╔════╝██╔════╝╚══██╔══╝██╔═══██╗██╔══██╗", ConsoleColor.Cyan);
            console.WriteLine(@"██████╔╝██████╔╝██║   ██║     ██║█████╗  ██║        ██║   ██║   ██║██████╔╝", ConsoleColor.Cyan);
            console.WriteLine(@"██╔═══╝ ██╔══██╗██║   ██║██   ██║██╔══╝  ██║        ██║   ██║   ██║██╔══██╗", ConsoleColor.Cyan);
            console.WriteLine(@"██║     ██║  ██║╚██████╔╝╚█████╔╝███████╗╚██████╗   ██║   ╚██████╔╝██║  ██║", ConsoleColor.Cyan);
            console.WriteLine(@"╚═╝     ╚═╝  ╚═╝ ╚═════╝  ╚════╝ ╚══════╝ ╚═════╝   ╚═╝    ╚═════╝ ╚═╝  ╚═╝", ConsoleColor.Cyan);
            console.WriteLine(@"Airlines", ConsoleColor.Cyan);
        }

        /// <summary>
        /// With no ProjectPath, the project goes to a new temp path and OverwriteExisting is forced
        /// on; with a path, the argument decides. For example, an empty ProjectPath with
        /// OverwriteExisting false gives a new GUID-named .wvs path under the temp directory with
        /// overwriting enabled. If the tree has no create-project action, only the appended steps
        /// are applied.
        /// </summary>
        private void ApplyArguments(ITree<IGeneratorAction> actionTree, CreateProjectArguments arguments)
        {
            var createProject = GetCreateProjectAction(actionTree);
            
            if (createProject != null)
            {
                bool hasProjectPath = !string.IsNullOrEmpty(arguments.ProjectPath);
                createProject.ProjectPath = hasProjectPath ? arguments.ProjectPath : GetTempPath();
                createProject.OverwriteExisting = arguments.OverwriteExisting || !hasProjectPath;
            }

            var actionManager = container.Resolve<IGeneratorActionManager>();
            // The export step is added only when an export directory is given. Both of its flags
            // are derived by masking ExportFilter with ExportFilters.Rcs.
            if (!string.IsNullOrEmpty(arguments.ExportDirectory))
            {
                var exportFilesAction = actionManager.GetAction<IExportFilesAction>();
                actionTree.AddNode(exportFilesAction);
                
                exportFilesAction.ExportDirectory = arguments.ExportDirectory;
                exportFilesAction.IncludeDefaultFiles = (arguments.ExportFilter & ExportFilters.Rcs) == ExportFilters.Rcs;
                exportFilesAction.IncludeSchemaFiles = (arguments.ExportFilter & ExportFilters.Rcs) == ExportFilters.Rcs;
            }

            // Save and close are appended on every run, after the optional export node.
            var saveSolution = actionManager.GetAction<ISaveSolutionAction>();
            actionTree.AddNode(saveSolution);

            var closeSolution = actionManager.GetAction<ICloseSolutionAction>();
            actionTree.AddNode(closeSolution);
        }

        /// <summary>
        /// Registers the services used by the entry points. The action manager is a singleton, so
        /// LoadActionManager runs only once, on the first resolve.
        /// </summary>
        private void ComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            logger.Debug("Component framework startup completed");

            container = new Container(ComponentFramework);
            container.Register<IActionFactory, ActionFactory>();
            container.Register<IGeneratorActionManager>(LoadActionManager).WithLifetime(Lifetime.Singleton);
            container.Register<ExecutionEngine, ExecutionEngine>();
            container.Register<ICatalogExporter, CatalogExporter>();
            
        }

        /// <summary>
        /// Only the first call can prompt. For example, a first call with waitForKey true prints
        /// the prompt and blocks on ReadKey, while a second call returns its code at once.
        /// </summary>
        private int EndProgram(int exitCode, bool waitForKey)
        {
            if (exiting)
            {
                return exitCode;
            }
            exiting = true;

            if (waitForKey)
            {
                Console.OpenStandardInput();
                Console.WriteLine("Press any key ...");
                Console.ReadKey();
            }
            return exitCode;
        }

        /// <summary>
        /// Searches depth first: a node's own item is checked before its children, and the first
        /// match found is returned, or null if there is none.
        /// </summary>
        private ICreateProjectAction GetCreateProjectAction(ITree<IGeneratorAction> actionTree)
        {
            if (actionTree.Item is ICreateProjectAction createProjectAction)
            {
                return createProjectAction;
            }
            foreach (var node in actionTree.Nodes)
            {
                var action = GetCreateProjectAction(node);
                if (action != null)
                {
                    return action;
                }
            }
            return null;
        }


        /// <summary>
        /// Gets the absolute path of the temporary directory
        /// </summary>
        /// <remarks>
        /// Since V2 R1 0.3, the path has been moved and is available as ApplicationPaths.TempPath.
        /// In order to make this application compatible with older releases as well, we try to use this property at first
        /// and fall back to the ApplicationDataPath with subfolder.
        /// </remarks>
        private string GetTempPath()
        {
            // When the property is found, GetValue(null) reads it as a static property; otherwise
            // the path falls back to the Temp folder under ApplicationDataPath. Each call builds a
            // new GUID file name, so repeated calls give different paths.
            PropertyInfo tempPathProperty = typeof(ApplicationPaths).GetProperties().FirstOrDefault(x => x.Name == "TempPath");
            if (tempPathProperty != null)
            {
                return Path.Combine((string)tempPathProperty.GetValue(null), string.Format("{0}.wvs", Guid.NewGuid()));
            }
            return Path.Combine(ApplicationPaths.ApplicationDataPath, "Temp",  string.Format("{0}.wvs", Guid.NewGuid()));
        }

        /// <summary>
        /// Ensures that the export path does not contain invalid characters and is not simply a directory
        /// </summary>
        private bool IsExportPathValid(ExportCatalogArguments arguments)
        {
            // Only invalid path characters and an existing directory are rejected; a path whose
            // parent directory is missing passes this check.
            if (arguments.FilePath.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                logger.Warn("Path " + arguments.FilePath + " contains invalid characters.");
                return false;
            }

            if (Directory.Exists(arguments.FilePath))
            {
                logger.Warn("Path " + arguments.FilePath + " is a directory. Cannot write export file.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Provider types named in the configuration are loaded through InterfaceLoader and passed
        /// to ActionManager as an array. If the configuration read is not a
        /// GeneratorActionProviderConfiguration array, including when it is null, an empty array is
        /// used and the manager gets no providers.
        /// </summary>
        private IGeneratorActionManager LoadActionManager(IContainer c)
        {
            var loader = new InterfaceLoader(c, ComponentFramework, OutputWindow.GetInstance());
            var interfaceConfiguration
                = ConfigurationService.ReadConfiguration("Landalia.Projector.ActionProviders")
                  as GeneratorActionProviderConfiguration[] ?? new GeneratorActionProviderConfiguration[0];
            return new ActionManager(
                loader.LoadTypes<IGeneratorActionProvider>(interfaceConfiguration.Select(x => x.Type)).ToArray());
        }

        /// <summary>
        /// Every member ignores its input, including the category, so anything logged through
        /// GetMessageLog is dropped.
        /// </summary>
        private class SimpleMessageLog : IMessageLog2
        {
            public SimpleMessageLog(string category)
            {
            }

            #region Implementation of IMessageLog2

            public void FormattedMessage(string messageText, params object[] parameters)
            {
            }

            public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters)
            {
            }

            public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri,
                                         MessageSeverity severity, params object[] parameters)
            {
            }

            public void LocalizableMessage(string resourceIdentifier, params object[] parameters)
            {
            }

            public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters)
            {
            }

            public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri,
                                           MessageSeverity severity, params object[] parameters)
            {
            }

            public void Message(string messageText)
            {
            }

            public void Message(string messageText, Uri jumpUri)
            {
            }

            public void Message(string messageText, MessageSeverity severity)
            {
            }

            public void Message(string messageText, Uri jumpUri, MessageSeverity severity)
            {
            }

            public void Message(string messageText, object tag)
            {
            }

            public void Message(string messageText, object tag, Uri jumpUri)
            {
            }

            public void Message(string messageText, object tag, MessageSeverity severity)
            {
            }

            public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity)
            {
            }

            public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity)
            {
            }

            #endregion
        }
    }
}
