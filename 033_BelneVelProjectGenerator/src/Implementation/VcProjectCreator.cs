/*
 * Manages the configuration tool's project that belongs to the controller. CreateProject resolves
 * the tool mediator component and fails if it is missing. Disposal later creates or opens the
 * project in the controller's repository for this tool and saves it when it was modified. The
 * command provider, the environment and the mediator are fetched lazily from the service provider
 * and cached in fields. Disposal only does work when the mediator was already loaded, for example
 * by CreateProject, and Controller has been set; errors during that step are logged, not thrown.
 */
using System;

using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.Tool;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectGenerator.Implementation
{
    /// <summary>
    /// Generator-set for a Vc project
    /// </summary>
    class VcProjectCreator : LightWeightService, IToolProjectCreator
    {
        private ICommandProvider commandProvider;
        private IDeviceController controller;
        /// <summary>
        /// Component name passed to GetMediator; it is also named in the exception thrown when the
        /// mediator is missing.
        /// </summary>
        private const string visualConfigToolmediatorComponentName = "BelneVel.ToolMediator.ToolMediatorVC";
        /// <summary>
        /// Tool name used to look up the controller's repository for this tool.
        /// </summary>
        private string vcToolName = "Vc";
        private ITool visualConfigMediator;

        private IGeneratorEnvironment environment;

        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="serviceProvider">The actual service provider</param>
        public VcProjectCreator(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        public IDeviceController Controller { get; set; }
        /// <summary>
        /// Resolved on first use and then cached, like Environment and VisualConfigMediator below.
        /// </summary>
        private ICommandProvider CommandProvider => commandProvider ?? (commandProvider = ServiceProvider.GetService<ICommandProvider>());

        private IGeneratorEnvironment Environment => environment ?? (environment = ServiceProvider.GetService<IGeneratorEnvironment>());

        /// <summary>
        /// Gets driver component as a tool via tool interface.
        /// If the driver component was not found, then an exception will be thrown
        /// </summary>
        private ITool VisualConfigMediator => visualConfigMediator ??
                                              (visualConfigMediator = GetMediator(visualConfigToolmediatorComponentName));

        /// <summary>
        /// Create a new Vc project
        /// </summary>
        public void CreateProject()
        {
            if (VisualConfigMediator == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectGenerator, ProjectGeneratorErrorCode.ComponentNotFound,
                                                    visualConfigToolmediatorComponentName);
            }
        }

        /// <summary>
        /// An overridable method that is executed when service is about to dispose
        /// </summary>
        protected override void OnDisposing()
        {
            try
            {
                // Any exception from saving is logged, so the base service's disposal still runs.
                AddVcProjectToController();
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            base.OnDisposing();
        }

        private void AddVcProjectToController()
        {
            // Checks the backing field, not the property, so disposal never resolves the mediator
            // by itself; without an earlier CreateProject nothing is saved.
            if (visualConfigMediator == null)
            {
                return;
            }

            IArchiveFolder repository = null;

            if (Controller == null)
            {
                return;
            }

                var getRepositoryForToolCommand = CommandProvider.GetCommand<IGetRepositoryForToolCommand>();

                // Executing the command with the controller and the tool name fills its Repository
                // property, which is read next.
                getRepositoryForToolCommand.Execute(Controller, vcToolName);
                repository = getRepositoryForToolCommand.Repository;

                // Each tool failure below is logged with the tool's system name and is not
                // rethrown.
                try
                {
                    // An empty repository gets a new project. Otherwise the stored project is
                    // opened, and a failed open ends the method without saving.
                    if (repository.Files.Count == 0)
                    {
                        VisualConfigMediator.NewProject(repository);
                    }
                    else
                    {
                        using (new MonitoredActivity("Vc.OpenProject"))
                        {
                            if (!VisualConfigMediator.OpenProject(repository))
                            {
                                return;
                            }
                        }
                    }

                    // Saving happens only when a project is loaded and marked as modified. After
                    // saving, the flag is reset before the project is closed.
                    if (visualConfigMediator.CurrentProject == null || !visualConfigMediator.IsProjectModified)
                    {
                        return;
                    }

                    visualConfigMediator.SaveProject(repository);
                    visualConfigMediator.IsProjectModified = false;
                    visualConfigMediator.CloseProject();
                }
                catch (ToolNotAccessibleException ex)
                {
                    DebugLogger.WriteError(ex);
                    LogHelper.WriteError("### The tool {0} is not accessible!", 1000, VisualConfigMediator.SystemName);
                }
                catch (ToolNotStartedException ex)
                {
                    DebugLogger.WriteError(ex);
                    LogHelper.WriteError("### The tool {0} can not be started!", 1001, VisualConfigMediator.SystemName);
                }
                catch (ToolProjectNotLoadedException exception)
                {
                    DebugLogger.WriteError(exception);
                    LogHelper.WriteError("### The tool {0} is not loaded!", 1002, VisualConfigMediator.SystemName);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    LogHelper.WriteError("### Fatal error by accessing tool {0}! {1}", 1002, VisualConfigMediator.SystemName, ex.Message);
                }
        }

        private ITool GetMediator(string name)
        {
            // Looks the tool up as a service of the named component in the environment's component
            // framework; a null result becomes a ServiceNotFoundException.
            ITool myTool = AtomsServicesComponent.GetServiceFromComponent<ITool>(Environment.ComponentFramework, name);

            if (myTool == null)
            {
                throw new Syritia.Components.ServiceNotFoundException("ITool from " + name);
            }

            return myTool;
        }
    }
}
