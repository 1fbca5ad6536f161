namespace LanviTix.Programming.Online.Commands
{
   #region using

   using System;
   using System.ComponentModel.Composition;
   using System.Linq;

   using Syritia.Components;

   using Landalia.Logging;
   using LanviTix.AtomsUtils;
   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Online;
   using LanviTix.ProgrammingCore.Programs;
   using LanviTix.Programming.Online.Icons;
   using LanviTix.Programming.Online.Properties;

   using TelveVo.Create3D;

   using TelveVo.UX.Shared;

   using BelneVel.AtomsServices.Commands.Parameters;
   using BelneVel.Atoms.Device;

   #endregion

   #region [rgn] documentation

   /// <summary>
   /// Provides the command for downloading the selected controller files into the project.
   /// </summary>

   #endregion

   [Export(typeof(IActionItem))]
   public class DownloadSelectionToProjectCommand : UploadDownloadCommandBase
   {
      #region [rgn] fields

      /// <summary>
      /// The logger is typed to the download-all command, so log entries from this class appear
      /// under that category.
      /// </summary>
      private static readonly ILogger Logger = LoggerFactory.GetLogger<DownloadFilesFromControllerToProjectCommand>();

      private readonly ISelectionManager selectionManager;

      #endregion

      #region [rgn] object DownloadSelectionToProjectCommand(controller)

      /// <summary>
      /// Initializes a new instance of the <see cref="DownloadSelectionToProjectCommand"/> class.
      /// </summary>
      /// <param name="componentFramework">The application.</param>
      /// <param name="programmingEnvironment">The programming environment.</param>
      /// <param name="atomsResolver">The atoms resolver.</param>
      /// <param name="selectionManager">The selection manager.</param>
      /// <param name="messageBoxService">The message box service.</param>
      /// <param name="onlineConnectionManager">The online connection manager.</param>
      [ImportingConstructor]
      public DownloadSelectionToProjectCommand(
         [Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework,
         IProgrammingEnvironment programmingEnvironment,
         [Import(AllowDefault = true)] IAtomsResolver atomsResolver,
         ISelectionManager selectionManager,
         IMessageBoxService messageBoxService,
         IOnlineConnectionManager onlineConnectionManager)
         : base(
            componentFramework,
            programmingEnvironment,
            atomsResolver,
            messageBoxService,
            "BelneVel.DownloadToProjectCommand",
            OnlineCommands.DownloadSelectionToProjectCommandIdentifier,
            Resources.DownloadSelection,
            Resources.DownloadSelectionToolTip,
            IconNames.DownloadSelection,
            onlineConnectionManager)
      {
         this.selectionManager = selectionManager;
         // Selection changes re-evaluate the command, because whether it can run depends on there
         // being a selection. The handler is never unsubscribed, so the selection manager keeps
         // this instance alive.
         this.selectionManager.SelectionChanged += OnSelectionChanged;
      }

      #endregion

      #region [rgn] void Execute(void)

      /// <summary>
      /// Executes the command.
      /// </summary>
      public override void Execute()
      {
         // BeforeExecute runs before the device controller is initialized.
         BeforeExecute();

         DownloadFiles();
      }

      #endregion

      #region [rgn] bool CanExecuteCommand(void)

      /// <summary>
      /// Determine whether the command can be executed.
      /// </summary>
      /// <returns>
      /// true if the command can be executed, false otherwise.
      /// </returns>
      internal override bool CanExecuteCommand()
      {
         // The command is disabled when nothing is selected, in addition to the base conditions.
         return base.CanExecuteCommand() && GetSelectedObjects(selectionManager).Any();
      }

      #endregion

      #region [rgn] void DownloadFiles(void)

      /// <summary>
      /// Downloads the files to the project dir.
      /// </summary>
      private void DownloadFiles()
      {
         if (CommandInfo == null)
         {
            return;
         }

         // Unlike the download-all command, the controller is resolved outside the try block. An
         // exception here therefore propagates to the caller.
         IDeviceController deviceController = InitializeDeviceController();
         if (deviceController == null || !CanCallCommand(deviceController))
         {
            return;
         }

         try
         {
            // Silent and ThrowOnCancel are not set here, so they keep the
            // defaults of the parameter type.
            var simParams = new SyncCommandParameters
            {
               DeviceController = deviceController,
               SelectedObjects = GetSelectedObjects(selectionManager),
               DeviceControllerFileSystem = ProgrammingEnvironment.ActiveProgramManager.KrlFileSystem,
               IgnoreObjects = ProgrammingEnvironment
                  .ActiveProgramManager.Root.GetAllPrograms()
                  .Where(program => program.IsIgnoredOnControllerSync)
                  .GetFilePaths()
                  .ToArray(),
               SourceDescription = GetSourceDescription(),
               TargetDescription = GetTargetDescription()
            };

            CommandInfo.Execute(string.Empty, null, new object[] { simParams });
         }
         catch (Exception ex)
         {
            Logger.Error(Resources.FileLoadError, ex);
            messageService.AppendMessage(string.Format(Resources.FileLoadError, ex.Message), MessageLevel.Error);
         }
      }

      #endregion

      #region [rgn] void OnSelectionChanged(object sender, EventArgs e)

      /// <summary>
      /// Called whenever the active selection changed.
      /// </summary>
      /// <param name="sender">The selection manager.</param>
      /// <param name="e">The event args.</param>
      private void OnSelectionChanged(object sender, EventArgs e)
      {
         EvaluateCanExecute();
      }

      #endregion
   }
}
