/*
 * Command that merges a project-tree external file with a target file in an external merge tool,
 * then shows an ExternalToolDialog. The executor, file and target path come from the parameters
 * when present. Otherwise they come from a new MergeExecutor, the current selection and a file
 * dialog. A missing file or an empty target ends the command without action.
 */
using System;
using System.Linq;

using Syritia.ObjectStore;
using Syritia.UIFramework;

using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.Diff.MergeTools.Views;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands.MergeToolCommands
{
    public class MergeExternalFileWithToolCommand : ExternalToolCommand
    {
        private readonly IObjectStore objectStore;

        public MergeExternalFileWithToolCommand(ExternalTool tool, IUIFramework2 uiFramework, IObjectStore objectStore) : base(uiFramework, tool)
        {
            this.objectStore = objectStore;

            OriginalName = string.Format("DiffComponent.MergeWith.{0}.{1}", tool.DisplayName, Guid.NewGuid());
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var executor = parameters.OfType<MergeExecutor>().FirstOrDefault();
            if (executor == null)
            {
                executor = new MergeExecutor();
            }

            var file = parameters.OfType<IExternalFile>().FirstOrDefault() ?? ExternalToolsCommandHelper.GetSelectedFile<IExternalFile>(UiFramework);
            if (file == null)
            {
                return;
            }
            var fileUri = ExternalFilesUtilities.CreateArchiveFileUri(ExternalFilesUtilities.GetArchiveFile(file).FullName);
            var editor = ExternalToolsCommandHelper.GetEditor(UiFramework, fileUri);

            // The file's editor must be closed first; if the user declines, the command ends
            // before the target dialog appears.
            if (!ExternalToolsCommandHelper.CloseEditorWithQuestion(UiFramework, editor))
            {
                return;
            }

            var targetFilePath = parameters.OfType<string>().FirstOrDefault() ?? SelectTargetFilePathDialog();
            if (string.IsNullOrEmpty(targetFilePath))
            {
                return;
            }

            var projectMonitor = objectStore.GetService<BelneVel.AtomsServices.Interfaces.ProjectMonitoring.IProjectMonitoring>();
            // The project monitoring service is passed along with the object store. A false result
            // means the tool did not start, and then no dialog is shown.
            var isStarted = executor.StartMergeProcessFromProjectTree(Tool, file, targetFilePath, projectMonitor, objectStore);
            if (!isStarted)
            {
                return;
            }

            // The dialog gets the same executor that started the process, along with the file's
            // display name.
            var dialog = new ExternalToolDialog(executor, file.DisplayName);
            TheApplication.ShowWpfDialog(dialog);
        }
    }
}
