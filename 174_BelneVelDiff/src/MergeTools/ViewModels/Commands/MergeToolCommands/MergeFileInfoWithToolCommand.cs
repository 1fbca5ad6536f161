/*
 * Command that merges a plain file path, taken from an ExternalToolParameter, with a target file
 * in an external merge tool. It then shows an ExternalToolDialog for the started process.
 */
using System;
using System.IO;
using System.Linq;

using Syritia.UIFramework;

using BelneVel.AFApplicationCore;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.Diff.MergeTools.Views;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands.MergeToolCommands
{
    public class MergeFileInfoWithToolCommand : ExternalToolCommand
    {
        public MergeFileInfoWithToolCommand(ExternalTool tool, IUIFramework2 uiFramework)
            : base(uiFramework, tool)
        {
            OriginalName = string.Format("DiffComponent.MergeWith.{0}.{1}", tool.DisplayName, Guid.NewGuid());
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var executor = parameters.OfType<MergeExecutor>().FirstOrDefault();
            if (executor == null)
            {
                executor = new MergeExecutor();
            }

            // A default ExternalToolParameter is used when the parameters carry none.
            var toolParameter = ParseCommandParameter(parameters) ?? new ExternalToolParameter();
            var referenceFilePath = GetSelectedFilePath(toolParameter);

            if (referenceFilePath == null)
            {
                // Das ist komisch aber hier stimmt etwas nicht.
                throw new ArgumentException("referenceFilePath");
            }

            var targetFilePath = GetTargetFilePath(toolParameter, referenceFilePath);
            if (targetFilePath == null)
            {
                return;
            }

            // new Uri needs an absolute path; a relative path such as a.txt throws
            // UriFormatException.
            var editor = ExternalToolsCommandHelper.GetEditor(UiFramework, new Uri(referenceFilePath));
            // Unlike the compare variant, the editor must be closed; if the user declines, no tool
            // starts.
            if (!ExternalToolsCommandHelper.CloseEditorWithQuestion(UiFramework, editor))
            {
                return;
            }

            var isStarted = executor.StartToolProcess(Tool, new FileInfo(referenceFilePath), targetFilePath, toolParameter.WorkingFileInfo);
            // On a false result no dialog is shown.
            if (!isStarted)
            {
                return;
            }

            // The dialog shares the executor that started the tool and receives the full reference
            // path.
            var dialog = new ExternalToolDialog(executor, referenceFilePath);
            TheApplication.ShowWpfDialog(dialog);
        }
    }
}
