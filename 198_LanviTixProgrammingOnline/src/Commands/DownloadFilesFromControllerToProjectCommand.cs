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
   using LanviTix.ProgrammingCore.Execution;
   using LanviTix.ProgrammingCore.Online;
   using LanviTix.ProgrammingCore.Programs;
   using LanviTix.Programming.Online.Icons;
   using LanviTix.Programming.Online.Properties;

   using TelveVo.UX.Shared;

   using TelveVo.Create3D;

   using BelneVel.AtomsServices.Commands.Parameters;
   using BelneVel.Atoms.Device;

   #endregion

   #region [rgn] documentation

   /// <summary>
   /// Provides the command for downloading all files from the controller into the project.
   /// </summary>

   #endregion

   [Export(typeof(IActionItem))]
   public class DownloadFilesFromControllerToProjectCommand : UploadDownloadCommandBase
   {
      #region [rgn] fields

      /// <summary>
      /// The logger instance is shared by the whole type and is created once, when the type is
      /// first used.
      /// </summary>
      private static readonly ILogger Logger = LoggerFactory.GetLogger<DownloadFilesFromControllerToProjectCommand>();

      #endregion

      #region [rgn] object DownloadFilesFromControllerToProjectCommand(controller)

      /// <summary>
      /// Initializes a new instance of the <see cref="DownloadFilesFromControllerToProjectCommand"/> class.
      /// </summary>
      /// <param name="componentFramework">The application.</param>
      /// <param name="programmingEnvironment">The programming environment.</param>
      /// <param name="atomsResolver">The atoms resolver.</param>
      /// <param name="messageBoxService">The message box service.</param>
      /// <param name="onlineConnectionManager">The online connection manager.</param>
      [ImportingConstructor]
      public DownloadFilesFromControllerToProjectCommand(
         [Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework,
         IProgrammingEnvironment programmingEnvironment,
         [Import(AllowDefault = true)] IAtomsResolver atomsResolver,
         IMessageBoxService messageBoxService,
         IOnlineConnectionManager onlineConnectionManager)
         : base(
            componentFramework,
            programmingEnvironment,
            atomsResolver,
            messageBoxService,
            "BelneVel.DownloadToProjectCommand",
            OnlineCommands.DownloadFilesFromControllerToProjectCommandIdentifier,
            Resources.DownloadAll,
            Resources.DownloadAllToolTip,
            IconNames.DownloadAll,
            onlineConnectionManager)
      {
      }

      #endregion

      #region [rgn] void Execute(void)

      /// <summary>
      /// Executes the command.
      /// </summary>
      public override void Execute()
      {
         // A null component makes the download use the active program manager instead of a
         // particular component's executor. Both flags are false, so the download shows its
         // notifications and does not throw when cancelled.
         Execute(null, false, false, GetSourceDescription(), GetTargetDescription());
      }

      #endregion

      #region [rgn] void Execute(ISimComponent, bool, bool, string, string)

      /// <summary>
      /// Executes the specified simComponent.
      /// </summary>
      /// <param name="simComponent">The simComponent.</param>
      /// <param name="silent">True if the download should be silent, i. e. without any notification.</param>
      /// <param name="throwOnCancel">if set to <c>true</c> [throw on cancel].</param>
      /// <param name="sourceDescription">The source description.</param>
      /// <param name="targetDescription">The target description.</param>
      public override void Execute(ISimComponent simComponent, bool silent, bool throwOnCancel, string sourceDescription, string targetDescription)
      {
         DownloadFiles(simComponent, silent, throwOnCancel, sourceDescription, targetDescription);
      }

      #endregion

      #region [rgn] void DownloadFiles(ISimComponent, bool, bool, string, string)

      /// <summary>
      /// Downloads the files to the project dir.
      /// </summary>
      /// <param name="simComponent">The simComponent.</param>
      /// <param name="silent">True if the download should be silent, i. e. without any notification.</param>
      /// <param name="throwOnCancel">if set to <c>true</c> [throw on cancel].</param>
      /// <param name="sourceDescription">The source description.</param>
      /// <param name="targetDescription">The target description.</param>
      private void DownloadFiles(ISimComponent simComponent, bool silent, bool throwOnCancel, string sourceDescription, string targetDescription)
      {
         // When no command info is set, the method returns without doing anything and without
         // showing any message.
         if (CommandInfo == null)
         {
            return;
         }

         try
         {
            // The device controller is obtained inside the try block, so a failure here is
            // reported in the message window and does not propagate out of the command.
            IDeviceController deviceController = InitializeDeviceController();
            if (deviceController != null && CanCallCommand(deviceController))
            {
               // GetProgramManager is called once for the file system and once for the ignore
               // list. If the component has no executor, the result is null and the access throws;
               // the catch below then reports it.
               var parameters = new SyncCommandParameters
               {
                  Silent = silent,
                  ThrowOnCancel = throwOnCancel,
                  SourceDescription = sourceDescription,
                  TargetDescription = targetDescription,
                  DeviceController = deviceController,
                  DeviceControllerFileSystem = GetProgramManager(simComponent).KrlFileSystem,
                  IgnoreObjects = GetProgramManager(simComponent).Root.GetAllPrograms().Where(program => program.IsIgnoredOnControllerSync).GetFilePaths().ToArray()
               };

               // The parameters are passed as the only element of the argument array.
               CommandInfo.Execute(string.Empty, null, new object[] { parameters });
            }
         }
         catch (Exception ex)
         {
            // The exception is logged in full. The user message shows only the exception text.
            Logger.Error(Resources.FileLoadError, ex);
            messageService.AppendMessage(string.Format(Resources.FileLoadError, ex.Message), MessageLevel.Error);
         }
      }

      /// <summary>
      /// Gets the program manager for the specified component.
      /// </summary>
      /// <param name="component">The component.</param>
      /// <returns>The program manager.</returns>
      private IProgramManager GetProgramManager(ISimComponent component)
      {
         // A null component stands for the active component's manager.
         if (component == null)
         {
            return ProgrammingEnvironment.ActiveProgramManager;
         }

         // The null-conditional returns null when the component has no executor. Callers must
         // handle that result.
         return component.GetKrlExecutor()?.ActiveProgramManager;
      }

      #endregion
   }
}
