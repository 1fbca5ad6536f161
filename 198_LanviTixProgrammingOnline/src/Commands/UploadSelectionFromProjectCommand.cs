using Syritia.Components;
using Landalia.Logging;
using LanviTix.AtomsUtils;
using LanviTix.Programming.Online.Icons;
using LanviTix.Programming.Online.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.AtomsServices.Commands.Parameters;
using BelneVel.Atoms.Device;
using BelneVel.Krl2.Io;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Online.Commands
{
    /// <summary>
    /// This export class implements the transfer of selection from the project to the controller
    /// </summary>
    [Export(typeof(IActionItem))]
    public class UploadSelectionFromProjectCommand : UploadDownloadCommandBase
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<DownloadFilesFromControllerToProjectCommand>();

        /// <summary>
        /// Selection manager service
        /// </summary>
        private readonly ISelectionManager selectionManager;

        /// <summary>
        /// KRL file system
        /// </summary>
        private IKrlFileSystem krlFileSystem;

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadSelectionFromProjectCommand" /> class.
        /// </summary>
        /// <param name="componentFramework">The component framework.</param>
        /// <param name="programmingEnvironment">The programming environment.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="atomsResolver">The atoms resolver</param>
        /// <param name="selectionManager">The selection manager</param>
        /// <param name="onlineConnectionManager">The online connection manager</param>
        [ImportingConstructor]
        public UploadSelectionFromProjectCommand([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework, IProgrammingEnvironment programmingEnvironment, IMessageBoxService messageBoxService, [Import(AllowDefault = true)]IAtomsResolver atomsResolver, ISelectionManager selectionManager, IOnlineConnectionManager onlineConnectionManager)
          : base(componentFramework, programmingEnvironment, atomsResolver, messageBoxService, "BelneVel.UploadFromProjectCommand", OnlineCommands.UploadSelectionFromProjectCommandIdentifier, Resources.UploadSelection, Resources.UploadSelectionToolTip, IconNames.UploadSelection, onlineConnectionManager)
        {
            this.selectionManager = selectionManager;
            this.selectionManager.SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        public override void Execute()
        {
            // BeforeExecute is called explicitly here, unlike the other command, so files are
            // synchronized before the selection is read.
            BeforeExecute();

            UploadFiles();
        }

        /// <summary>
        /// Determines whether this command can be executed.
        /// </summary>
        /// <returns><c>true</c> if this command can be executed</returns>
        internal override bool CanExecuteCommand()
        {
            // An empty selection disables the command even when the connection is available.
            return base.CanExecuteCommand() && GetSelectedObjects(selectionManager).Any();
        }

        /// <summary>
        /// Called when selection changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Selection changes affect CanExecuteCommand, so the enabled state must be
            // re-evaluated on every change.
            EvaluateCanExecute();
        }

        /// <summary>
        /// Uploads the files to device.
        /// </summary>
        private void UploadFiles()
        {
            if (CommandInfo == null)
            {
                return;
            }

            var deviceController = InitializeDeviceController();
            if (deviceController == null || !CanCallCommand(deviceController))
            {
                return;
            }

            // connect the Krl file system
            krlFileSystem = OnlineConnectionManager.GetConnectionHandler(ProgrammingEnvironment.ActiveComponent).GetKrlFileSystem();

            var selectedItems = new List<string>();
            // Missing parent folders are listed before the selected items, so folders are created
            // ahead of the files placed in them.
            selectedItems.AddRange(CheckFolderDependencies());
            selectedItems.AddRange(GetSelectedObjects(selectionManager));

            try
            {
                var parameter = new SyncCommandParameters();
                parameter.DeviceController = deviceController;
                // Duplicates are possible, for example when a selected folder is also the parent
                // of a selected program.
                parameter.SelectedObjects = selectedItems.ToArray();
                parameter.DeviceControllerFileSystem = ProgrammingEnvironment.ActiveProgramManager.KrlFileSystem;
                parameter.IgnoreObjects = ProgrammingEnvironment.ActiveProgramManager.Root.GetAllPrograms().Where(program => program.IsIgnoredOnControllerSync).GetFilePaths().ToArray();

                parameter.SourceDescription = GetSourceDescription();
                parameter.TargetDescription = GetTargetDescription();

                CommandInfo.Execute(string.Empty, null, parameter);
            }
            catch (Exception ex)
            {
                Logger.Error(LanviTix.Programming.Online.Properties.Resources.FileLoadError, ex);
                messageService.AppendMessage(string.Format(LanviTix.Programming.Online.Properties.Resources.FileLoadError, ex.Message), MessageLevel.Error);
            }
        }

        /// <summary>
        /// Checks the folder dependencies.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<string> CheckFolderDependencies()
        {
            var missingFolders = new List<string>();

            var selectedPrograms = selectionManager.GetSelection<IManagedProgram>();
            foreach (var program in selectedPrograms)
            {
                var parent = program.Parent;
                // Walks up from each program's folder to the root; sibling programs can add the
                // same folder more than once.
                CompareParentFolders(parent, missingFolders);
            }

            return missingFolders;
        }

        /// <summary>
        /// Compares the folders present in the solution with the folders present in the controller,
        /// and add the missing parent folders to dependentFolders list.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="dependentFolders">The dependent folders.</param>
        private void CompareParentFolders(IManagedDirectory parentFolder, List<string> dependentFolders)
        {
            while (parentFolder != null)
            {
                // Every missing ancestor is added, not just the first one found; for a/b/c with
                // only a present, c and b are added.
                if (!krlFileSystem.Root.DirectoryExists(parentFolder.FullPath))
                {
                    dependentFolders.Add(parentFolder.FullPath);
                }

                parentFolder = parentFolder.Parent;
            }
        }
    }
}
