using System;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.Execution;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands.OpenWithToolCommands
{
    /// <summary>
    /// UI Framework command to a external tool. Delivers other than <see cref="OpenExternalFileWithToolCommand"/> file name
    /// of currently opened editor tab or selected file or directory in <see cref="ExplorerView"/>. 
    /// </summary>
    public class OpenFileInfoWithToolCommand : ExternalToolCommand
    {
        /// <summary>
        /// <see cref="ExternalTool"/> for editing selected <see cref="FileInfo"/>.
        /// </summary>
        private readonly ExternalTool externalTool;      

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenFileInfoWithToolCommand"/> class.
        /// </summary>
        /// <param name="externalTool">The external tool.</param>
        /// <param name="uiFramework">The UI framework.</param>
        public OpenFileInfoWithToolCommand(ExternalTool externalTool, IUIFramework2 uiFramework)
            : base(uiFramework, externalTool)
        {
            this.externalTool = externalTool;
            // A Guid makes every instance's name unique, even for tools with equal display names
            // or when menus are rebuilt.
            OriginalName = string.Format("DiffComponent.OpenWith.{0}.{1}", externalTool.DisplayName, Guid.NewGuid());
        }

        /// <summary>
        /// Executes the command using the executors.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // A FileInfo passed as a parameter takes precedence over the current selection.
            var fileInfo =
                parameters.OfType<FileInfo>().FirstOrDefault() ?? ExternalToolsCommandHelper.GetSelectedFile<FileInfo>(UiFramework);

            if (fileInfo != null)
            {
                var editor = ExternalToolsCommandHelper.GetEditor(UiFramework, new Uri(fileInfo.FullName));
                // If the user keeps the open editor, the tool is not started, which avoids two
                // programs editing the same file.
                if(!ExternalToolsCommandHelper.CloseEditorWithQuestion(UiFramework, editor))
                {
                    return;
                }

                var executor = new OpenWithExecutor();
                executor.StartToolProcess(externalTool, fileInfo);
            }
        }
    }
}
