using Syritia.Components;
using Landalia.Logging;
using LanviTix.AtomsUtils;
using LanviTix.Programming.Online.Icons;
using LanviTix.Programming.Online.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.AtomsServices.Commands.Parameters;
using BelneVel.Atoms.Device;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using CompType = TelveVo.Create3D.ISimComponent;

namespace LanviTix.Programming.Online.Commands
{
    /// <summary>
    /// This export class implements the transfer of files from the project to the controller
    /// </summary>
    [Export(typeof(IActionItem))]
    public class UploadFilesFromProjectCommand : UploadDownloadCommandBase
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<DownloadFilesFromControllerToProjectCommand>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadFilesFromProjectCommand"/> class.
        /// </summary>
        /// <param name="componentFramework">The component framework.</param>
        /// <param name="programmingEnvironment">The programming environment.</param>
        /// <param name="messageBoxService">The message box service</param>
        /// <param name="connectionManager">The online connection manager</param>
        /// <param name="atomsResolver">The atoms resolver</param>
        [ImportingConstructor]
        public UploadFilesFromProjectCommand([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework, IProgrammingEnvironment programmingEnvironment, IMessageBoxService messageBoxService, [Import]IOnlineConnectionManager connectionManager, [Import(AllowDefault = true)]IAtomsResolver atomsResolver)
            : base(componentFramework, programmingEnvironment, atomsResolver, messageBoxService, "BelneVel.UploadFromProjectCommand", OnlineCommands.UploadFilesFromProjectCommandIdentifier, Resources.UploadAll, Resources.UploadAllToolTip, IconNames.UploadAll, connectionManager)
        {
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        public override void Execute()
        {
            // Uses the active program's component and shows messages.
            Execute(ProgrammingEnvironment.ActiveProgramManager.Component, false, false, GetSourceDescription(), GetTargetDescription());
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="component">The simulation component.</param>
        /// <param name="silent">Whether to show messages.</param>
        /// <param name="throwOnCancel">Whether to throw exception on cancel.</param>
        /// <param name="sourceDescription">The description of the source.</param>
        /// <param name="targetDescription">The description of the target.</param>
        public override void Execute(CompType component, bool silent, bool throwOnCancel, string sourceDescription, string targetDescription)
        {
            var deviceController = GetDeviceController(component);
            if (deviceController != null)
            {
                // always refresh base address at this point to work around scenariosettings address changes
                deviceController.BaseAddress = GetOnlineAddress(component);
            }

            UploadFiles(deviceController, component, silent, throwOnCancel, sourceDescription, targetDescription);
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="args">The arguments to override defaults.</param>
        public override void Execute(PropertyCollection args)
        {
            // Names match case-insensitively; missing or mistyped values become null, and the
            // flags then default to false.
            var component = args.FirstOrDefault(property => property.Name.Equals("Component", StringComparison.InvariantCultureIgnoreCase))?.Value as CompType;
            var silent = args.FirstOrDefault(property => property.Name.Equals("Silent", StringComparison.InvariantCultureIgnoreCase))?.Value as bool?;
            var throwOnCancel = args.FirstOrDefault(property => property.Name.Equals("ThrowExceptionOnCancel", StringComparison.InvariantCultureIgnoreCase))?.Value as bool?;
            var sourceDescription = args.FirstOrDefault(property => property.Name.Equals("SourceDescription", StringComparison.InvariantCultureIgnoreCase))?.Value as string;
            var targetDescription = args.FirstOrDefault(property => property.Name.Equals("TargetDescription", StringComparison.InvariantCultureIgnoreCase))?.Value as string;

            Execute(component, silent.GetValueOrDefault(false), throwOnCancel.GetValueOrDefault(false), sourceDescription, targetDescription);
        }

        /// <summary>
        /// Uploads the files to device.
        /// </summary>
        /// <param name="passedDeviceController">The passed device controller.</param>
        /// <param name="simComponent">The robot component in the scene.</param>
        /// <param name="silent">if set to <c>true</c> [silent].</param>
        /// <param name="throwOnCancel">if set to <c>true</c> [throw on cancel].</param>
        /// <param name="sourceDescription">The description of the file source.</param>
        /// <param name="targetDescription">The description of the file target.</param>
        private void UploadFiles(IDeviceController passedDeviceController, CompType simComponent, bool silent, bool throwOnCancel, string sourceDescription, string targetDescription)
        {
            // Without command info the call silently does nothing, even in the overload that takes
            // arguments.
            if (CommandInfo == null)
            {
                return;
            }

            try
            {
                // With a controller already resolved, the sync uses that command's default file
                // system; otherwise one is created and bound to the program manager's KRL file
                // system.
                if (passedDeviceController != null)
                {
                    var parameter = new SyncCommandParameters();
                    parameter.DeviceController = passedDeviceController;
                    parameter.Silent = silent;
                    parameter.ThrowOnCancel = throwOnCancel;
                    parameter.SourceDescription = sourceDescription;
                    parameter.TargetDescription = targetDescription;

                    // Programs flagged as ignored are excluded by file path, so both their source
                    // and data files stay off the controller.
                    parameter.IgnoreObjects = GetProgramManager(simComponent).Root.GetAllPrograms().Where(program => program.IsIgnoredOnControllerSync).GetFilePaths().ToArray();

                    CommandInfo.Execute(string.Empty, null, parameter);
                }
                else
                {
                    var deviceController = InitializeDeviceController();
                    if (deviceController != null && CanCallCommand(deviceController))
                    {
                        var parameter = new SyncCommandParameters();
                        parameter.Silent = silent;
                        parameter.ThrowOnCancel = throwOnCancel;
                        parameter.SourceDescription = sourceDescription;
                        parameter.TargetDescription = targetDescription;
                        parameter.DeviceController = deviceController;
                        parameter.DeviceControllerFileSystem = GetProgramManager(simComponent).KrlFileSystem;
                        parameter.IgnoreObjects = GetProgramManager(simComponent).Root.GetAllPrograms().Where(program => program.IsIgnoredOnControllerSync).GetFilePaths().ToArray();

                        CommandInfo.Execute(string.Empty, null, parameter);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so callers that set throwOnCancel can see it; other
                // errors are only logged and shown.
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error(Resources.FileLoadError, ex);
                messageService.AppendMessage(string.Format(Resources.FileLoadError, ex.Message), MessageLevel.Error);
            }
        }

        /// <summary>
        /// Get the program manager
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>The <see cref="IProgramManager"/></returns>
        private IProgramManager GetProgramManager(CompType component)
        {
            if (component == null)
            {
                return ProgrammingEnvironment.ActiveProgramManager;
            }
            // Returns null when the component has no KRL executor, which would fail on the next
            // member access.
            return component.GetKrlExecutor()?.ActiveProgramManager;
        }
    }
}
