using System;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.Atoms.Device;
using BelneVel.Diff.MergeTools.Execution;
using System.IO;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands.OpenWithToolCommands
{
    /// <summary>
    /// UI Framework command to start the default process.
    /// </summary>
    public class OpenDefaultToolCommand : ExternalToolCommand
    {
        /// <summary>
        /// Store containing for example project monitoring service.
        /// </summary>
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenDefaultToolCommand" /> class.
        /// </summary>
        /// <param name="uiFramework">
        /// The <see cref="IUIFramework2"/> which is the framework behind flexible applications using Atom editors.
        /// </param>
        /// <param name="objectStore">
        /// The <see cref="IObjectStore"/> for accessing services.
        /// </param>        
        public OpenDefaultToolCommand(IUIFramework2 uiFramework, IObjectStore objectStore)
            : base(uiFramework, null)
        {
            // This command has no tool, so the base Tool is null. Members that read Tool, such as
            // SelectTargetFilePathDialog, must not be used here.
            this.objectStore = objectStore;
            OriginalName = "DiffComponent.OpenDefaultToolCommand";
        }

        /// <summary>
        /// Executes the command by using executors.
        /// </summary>
        /// <param name="context">
        /// The <see cref="object"/> as context.
        /// </param>
        /// <param name="parameters">
        /// The <see cref="object"/> as parameters.
        /// </param>
        protected override void OnExecute(object context, params object[] parameters)
        {            
            // A project file takes precedence. Only when none is selected does the command fall
            // back to a plain file on disk.
            var externalFile = ExternalToolsCommandHelper.GetSelectedExternalFile(UiFramework);
            if(externalFile != null)
            {
                var uri = ExternalFilesUtilities.CreateArchiveFileUri(externalFile.GetArchiveFile().FullName);
                var editor = ExternalToolsCommandHelper.GetEditor(UiFramework, uri);
                
                ExternalToolsCommandHelper.CloseEditorWithQuestion(UiFramework, editor);
                var projectMonitoring = objectStore.GetService<IProjectMonitoring>();

                var executor = new OpenWithExecutor();
                executor.StartDefaultProcessFromProjectTree(externalFile, projectMonitoring, objectStore);
                // This return keeps a project file from also being opened through the disk-file
                // path below.
                return;
            }

            var selectedFile = ExternalToolsCommandHelper.GetSelectedFile<FileInfo>(UiFramework);
            if (selectedFile != null)
            {
                var editor = ExternalToolsCommandHelper.GetEditor(UiFramework, new Uri(selectedFile.FullName));
                ExternalToolsCommandHelper.CloseEditorWithQuestion(UiFramework, editor);
                var executor = new OpenWithExecutor();
                executor.StartDefaultProcess(selectedFile.FullName);
            }
        }
    }
}
