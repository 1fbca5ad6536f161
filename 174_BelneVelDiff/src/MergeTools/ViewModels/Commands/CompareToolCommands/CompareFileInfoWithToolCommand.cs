/*
 * Command that compares a plain file path, taken from an ExternalToolParameter, with a target file
 * in an external compare tool.
 */
using System;
using System.IO;
using System.Linq;

using Syritia.UIFramework;

using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.Execution;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands.CompareToolCommands
{
    public class CompareFileInfoWithToolCommand : ExternalToolCommand
    {
        public CompareFileInfoWithToolCommand(ExternalTool tool, IUIFramework2 uiFramework)
            : base(uiFramework, tool)
        {
            OriginalName = string.Format("DiffComponent.CompareWith.{0}.{1}", tool.DisplayName, Guid.NewGuid());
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

            // new Uri needs an absolute path here; a relative path such as a.txt throws
            // UriFormatException.
            var editor = ExternalToolsCommandHelper.GetEditor(UiFramework, new Uri(referenceFilePath));
            // The open editor is only offered for saving, not closed, and the tool starts whatever
            // the answer.
            ExternalToolsCommandHelper.SaveEditorWithQuestion(UiFramework, editor);

            executor.StartToolProcess(Tool, new FileInfo(referenceFilePath), targetFilePath, toolParameter.WorkingFileInfo);
        }
    }
}
