/*
 * Downloads the active program from the controller into the project. The command is shown only
 * when the active online connection runs in service-host mode. It is enabled only when the base
 * checks pass and an active program exists, and a change of the active program triggers a
 * re-check. Execute builds sync parameters from the initialized device controller, the active
 * program and the active program manager's KRL file system, then hands them to the registered
 * command. Any exception goes to the log and to the message window.
 */
using System;
using System.ComponentModel.Composition;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands.Parameters;
using BelneVel.AtomsServices.Services;
using BelneVel.AtomsServicesInterfaces;
using Landalia.Logging;
using LanviTix.AtomsUtils;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Online;
using LanviTix.Programming.Online.Connection;
using LanviTix.Programming.Online.Icons;
using Syritia.Components;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Resources = LanviTix.Programming.Online.Properties.Resources;

namespace LanviTix.Programming.Online.Commands
{
    [Export(typeof(IActionItem))]
    public class DownloadActiveProgramToProjectCommand : UploadDownloadCommandBase
    {
        #region Fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<DownloadFilesFromControllerToProjectCommand>();

        #endregion

        #region Constructors and Destructors

        [ImportingConstructor]
        public DownloadActiveProgramToProjectCommand(
            [Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework,
            IProgrammingEnvironment programmingEnvironment,
            [Import(AllowDefault = true)] IAtomsResolver atomsResolver,
            IMessageBoxService messageBoxService,
            IOnlineConnectionManager onlineConnectionManager) : base(
            componentFramework,
            programmingEnvironment, atomsResolver, messageBoxService,
            "BelneVel.DownloadToProjectCommand",
            OnlineCommands.DownloadActiveProgramToProjectCommandIdentifier,
            Resources.DownloadActiveProgram, Resources.DownloadActiveProgramToolTip,
            IconNames.DownloadActiveProgram, onlineConnectionManager)
        {
            ProgrammingEnvironment.ActiveProgramChanged += OnActiveProgramChanged;
        }

        #endregion

        #region Public Methods and Operators

        public override void Execute()
        {
            DownloadFiles();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Visibility is recomputed as a side effect of each enable check, so a change of
        /// connection mode shows up only when the check runs again.
        /// </summary>
        internal override bool CanExecuteCommand()
        {
            Visibility = ProgrammingEnvironment.ActiveOnlineConnection?.ConnectionMode ==
                         OnlineConnectionMode.ServiceHost
                ? System.Windows.Visibility.Visible
                : System.Windows.Visibility.Collapsed;
            return base.CanExecuteCommand()
                   && ProgrammingEnvironment.ActiveProgram != null;
        }

        private void DownloadFiles()
        {
            // Does nothing, with no message, when no command is registered, no device controller
            // can be initialized, or the base check CanCallCommand rejects the controller.
            if (CommandInfo == null)
                return;

            var deviceController = InitializeDeviceController();
            if (deviceController == null || !CanCallCommand(deviceController))
                return;

            // Any failure, including one inside the executed command, is logged and shown as an
            // error message instead of reaching the caller.
            try
            {
                var parameters = new SyncCommandParameters
                {
                    DeviceController = deviceController,
                    SelectedObjects = GetActiveProgram(),
                    DeviceControllerFileSystem = ProgrammingEnvironment.ActiveProgramManager.KrlFileSystem,
                    SourceDescription = GetSourceDescription(),
                    TargetDescription = GetTargetDescription()
                };
                CommandInfo.Execute(string.Empty, null, parameters);
            }
            catch (Exception ex)
            {
                Logger.Error(Resources.FileLoadError, ex);
                messageService.AppendMessage(
                    string.Format(Resources.FileLoadError, ex.Message), MessageLevel.Error);
            }
        }

        private void OnActiveProgramChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }

        #endregion
    }
}
