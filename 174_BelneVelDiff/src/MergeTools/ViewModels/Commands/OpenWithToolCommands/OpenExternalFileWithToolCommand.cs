using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.Atoms.Device;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.Diff.MergeTools.ViewModels.Commands;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands.OpenWithToolCommands
{
    /// <summary>
    /// UIFramework command to a external tool.
    /// </summary>
    public class OpenExternalFileWithToolCommand : ExternalToolCommand
    {
        /// <summary>
        /// <see cref="ExternalTool"/> for editing selected <see cref="IExternalFile"/>.
        /// </summary>
        private readonly ExternalTool externalTool;

        /// <summary>
        /// Store containing for example project monitoring service.
        /// </summary>
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenExternalFileWithToolCommand" /> class.
        /// </summary>
        /// <param name="externalTool">
        /// The <see cref="ExternalTool"/> which defines which external file editor should be run.
        /// </param>
        /// <param name="uiFramework">
        /// The <see cref="IUIFramework2"/> which is the framework behind flexible applications using Atom editors.
        /// </param>
        /// <param name="objectStore">
        /// The <see cref="IObjectStore"/> for accessing services.
        /// </param>
        public OpenExternalFileWithToolCommand(ExternalTool externalTool, IUIFramework2 uiFramework, IObjectStore objectStore)
            : base(uiFramework, externalTool)
        {
            this.externalTool = externalTool;
            this.objectStore = objectStore;
            // The menu name depends only on the tool's display name, so two tools with the same
            // name give equal names. File-info commands add a Guid for this reason.
            OriginalName = "DiffComponent.OpenWith." + externalTool.DisplayName;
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
            var externalFile = ExternalToolsCommandHelper.GetSelectedFile<IExternalFile>(UiFramework);
            if(externalFile != null)
            {
                var uri = ExternalFilesUtilities.CreateArchiveFileUri(externalFile.GetArchiveFile().FullName);
                var editor = ExternalToolsCommandHelper.GetEditor(UiFramework, uri);

                // An editor that is already open on the archive file is offered for closing before
                // the external tool starts. Unlike the file-info variant, the answer is ignored
                // here, and the tool starts either way.
                ExternalToolsCommandHelper.CloseEditorWithQuestion(UiFramework, editor);
                var projectMonitoring = objectStore.GetService<IProjectMonitoring>();

                var executor = new OpenWithExecutor();
                executor.StartProcessFromProjectTree(externalTool, externalFile, projectMonitoring, objectStore);
            }
        }
    }
}
