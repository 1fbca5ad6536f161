/*
 * Uploads the project's active program to the connected controller, together with any of its
 * ancestor folders the controller lacks. Subscribing to ActiveProgramChanged keeps the enabled
 * state in step with CanExecuteCommand, which also requires an active program. On execute,
 * UploadFiles checks the command and device controller, then stores the controller's file system
 * in the krlFileSystem field. CheckFolderDependencies and CompareParentFolders read that field to
 * find folders missing on the controller. Those paths and the program's own entries are passed as
 * SyncCommandParameters to CommandInfo; failures there are logged and posted to the message
 * service.
 */
namespace LanviTix.Programming.Online.Commands
{
   #region using

   using System;
   using System.Collections.Generic;
   using System.ComponentModel.Composition;
   using System.Linq;

   using Syritia.Components;

   using Landalia.Logging;
   using LanviTix.AtomsUtils;
   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Online;
   using LanviTix.ProgrammingCore.Programs;
   using LanviTix.Programming.Online.Properties;

   using TelveVo.Create3D;

   using BelneVel.Krl2.Io;
   using BelneVel.AtomsServices.Commands.Parameters;
   using BelneVel.Atoms.Device;

   using TelveVo.UX.Shared;

   #endregion

   #region [rgn] documentation

   /// <summary>
   /// Provides the command for uploading the active program from the project to the controller.
   /// </summary>

   #endregion

   [Export(typeof(IActionItem))]
   public class UploadActiveProgramFromProjectCommand : UploadDownloadCommandBase
   {
      #region [rgn] fields

      private static readonly ILogger Logger = LoggerFactory.GetLogger<DownloadFilesFromControllerToProjectCommand>();

      #endregion

      #region [rgn] object UploadActiveProgramFromProjectCommand(controller)

      /// <summary>
      /// Initializes a new instance of the <see cref="UploadActiveProgramFromProjectCommand"/> class.
      /// </summary>
      /// <param name="componentFramework">The application.</param>
      /// <param name="programmingEnvironment">The programming environment.</param>
      /// <param name="messageBoxService">The message box service.</param>
      /// <param name="atomsResolver">The atoms resolver.</param>
      /// <param name="onlineConnectionManager">The online connection manager.</param>
      [ImportingConstructor]
      public UploadActiveProgramFromProjectCommand(
         [Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework,
         IProgrammingEnvironment programmingEnvironment,
         IMessageBoxService messageBoxService,
         [Import(AllowDefault = true)] IAtomsResolver atomsResolver,
         IOnlineConnectionManager onlineConnectionManager)
         : base(
            componentFramework,
            programmingEnvironment,
            atomsResolver,
            messageBoxService,
            "BelneVel.UploadFromProjectCommand",
            OnlineCommands.UploadActiveProgramFromProjectCommandIdentifier,
            Resources.UploadActiveProgram,
            Resources.UploadActiveProgramToolTip,
            Online.Icons.IconNames.UploadActiveProgram,
            onlineConnectionManager)
      {
         // Without this subscription the enabled state would not follow the active program, since
         // CanExecuteCommand depends on it.
         ProgrammingEnvironment.ActiveProgramChanged += OnActiveProgramChanged;
      }

      #endregion

      #region [rgn] void Execute(void)

      /// <summary>
      /// Executes the command.
      /// </summary>
      public override void Execute()
      {
         UploadFiles();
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
         // Both the base checks and a non-null active program are needed.
         return base.CanExecuteCommand() && ProgrammingEnvironment.ActiveProgram != null;
      }

      #endregion

      #region [rgn] void OnActiveProgramChanged(object, EventArgs)

      /// <summary>
      /// Called when the active program changed.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
      private void OnActiveProgramChanged(object sender, EventArgs e)
      {
         EvaluateCanExecute();
      }

      #endregion

      #region [rgn] void UploadFiles(void)

      /// <summary>
      /// Uploads the files to controller.
      /// </summary>
      private void UploadFiles()
      {
         if (CommandInfo == null)
         {
            return;
         }

         IDeviceController deviceController = InitializeDeviceController();
         if ((deviceController == null) || (!CanCallCommand(deviceController)))
         {
            return;
         }

         // This must run before CheckFolderDependencies, because CompareParentFolders reads
         // krlFileSystem. Folder existence is checked in the connection handler's file system for
         // the active component. The parameters below pass the active program manager's file
         // system instead.
         this.krlFileSystem = OnlineConnectionManager.GetConnectionHandler(ProgrammingEnvironment.ActiveComponent).GetKrlFileSystem();

         var selectedObjects = new List<string>();
         // Missing folders are added before the program entries, so SelectedObjects lists them
         // first.
         selectedObjects.AddRange(CheckFolderDependencies(ProgrammingEnvironment.ActiveProgram));
         selectedObjects.AddRange(GetActiveProgram());

         try
         {
            // Only the selected objects are sent here, with no IgnoreObjects list. Silent and
            // ThrowOnCancel keep the defaults of the parameter type.
            var parameters = new SyncCommandParameters
            {
               DeviceController = deviceController,
               SelectedObjects = selectedObjects.ToArray(),
               DeviceControllerFileSystem = ProgrammingEnvironment.ActiveProgramManager.KrlFileSystem,
               SourceDescription = GetSourceDescription(),
               TargetDescription = GetTargetDescription()
            };

            CommandInfo.Execute(string.Empty, null, new object[] { parameters });
         }
         catch (Exception ex)
         {
            // Only the command execution is inside the try, so errors from the earlier steps are
            // not caught here.
            Logger.Error(Resources.FileLoadError, ex);
            messageService.AppendMessage(string.Format(Resources.FileLoadError, ex.Message), MessageLevel.Error);
         }

      }

      /// <summary>
      /// Starts at the program's direct parent, so the program's own path is never added here.
      /// </summary>
      private IEnumerable<string> CheckFolderDependencies(IManagedProgram activeProgram)
      {
         var dependentFolders = new List<string>();
         IManagedDirectory parentFolder = activeProgram.Parent;

         CompareParentFolders(parentFolder, dependentFolders);
         return dependentFolders;
      }


      #endregion

      #region [rgn] helper

      /// <summary>
      /// Walks from the given folder up through each Parent until null, adding every folder whose
      /// FullPath does not exist on the controller. The result is ordered nearest first. For a
      /// program in folder B inside folder A, with neither on the controller, the list gets B's
      /// path and then A's. A present folder is skipped, but the walk still goes on to its
      /// ancestors.
      /// </summary>
      private void CompareParentFolders(IManagedDirectory parentFolder, List<string> dependentFolders)
      {
         while (parentFolder != null)
         {
            if (!krlFileSystem.Root.DirectoryExists(parentFolder.FullPath))
            {
               dependentFolders.Add(parentFolder.FullPath);
            }

            parentFolder = parentFolder.Parent;
         }
      }

      #endregion

      #region [rgn] fields

      /// <summary>
      /// Set by UploadFiles on each run and read only by CompareParentFolders; it stays null until
      /// the first upload reaches that point.
      /// </summary>
      private IKrlFileSystem krlFileSystem;

      #endregion
   }
}
