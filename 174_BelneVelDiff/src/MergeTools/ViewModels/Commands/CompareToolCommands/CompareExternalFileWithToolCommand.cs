/*
 * Command that opens a project-tree external file in an external compare tool, together with a
 * chosen target file. Each input comes from the parameters when present: a MergeExecutor, an
 * IExternalFile and a target path string. Otherwise it falls back to a new executor, the current
 * selection and a file dialog. Any step that yields nothing ends the command without further
 * action.
 */
using System;
using System.Linq;

using Syritia.ObjectStore;
using Syritia.UIFramework;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.Diff.MergeTools.DataContracts;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands.CompareToolCommands
{
    using BelneVel.Diff.MergeTools.Execution;

    public class CompareExternalFileWithToolCommand : ExternalToolCommand
    {
        private readonly IObjectStore objectStore;

        public CompareExternalFileWithToolCommand(ExternalTool tool, IUIFramework2 uiFramework, IObjectStore objectStore)
            : base(uiFramework, tool)
        {
            this.objectStore = objectStore;

            // The GUID suffix makes each command's name unique, even when two tools share a
            // display name.
            OriginalName = string.Format("DiffComponent.CompareWith.{0}.{1}", tool.DisplayName, Guid.NewGuid());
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

            // The editor for the file's archive URI is closed before the target is chosen. If the
            // user declines, no target dialog appears and no tool starts.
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
            // Unlike the merge variant, the start result is not checked and no dialog follows.
            executor.StartMergeProcessFromProjectTree(Tool, file, targetFilePath, projectMonitor, objectStore);
        }
    }
}
