/*
 * Groups the registered merge tool commands for the selected file into one collection command,
 * whose own execution is not supported. The sub-command list is rebuilt on each read from the
 * external tool service, using the tool type and the currently selected file path. Every entry in
 * that list gets this command's window contexts. The state is enabled only for a file with a
 * modification that is neither removed nor locally deleted, and only while no debugger is attached
 * to its repository.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands 
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.Components;
    using Syritia.UIFramework;
    using BelneVel.AtomsServices;
    using BelneVel.Diff.MergeTools.DataContracts.Enums;
    using BelneVel.Diff.MergeTools.ViewModels.Commands;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Debugging;
    using BelneVel.WorkOnline.FileOperationsUtil;

    public class MergeToolSelectorCommand : CollectionCommand
    {
        private readonly WorkOnlineWorkVisualComponent component;

        public MergeToolSelectorCommand(WorkOnlineWorkVisualComponent component, ExternalToolType toolType, string originalCommandName)
        {
            this.component = component;
            this.ToolType = toolType;
            // For example, originalCommandName Merge gives the name WorkOnline.Merge, which
            // SubCommandInfos also uses as the key to look up this command's own info.
            this.OriginalName = string.Format("WorkOnline.{0}", originalCommandName);
        }

        public override IList SubCommandInfos
        {
            get
            {
                List<CommandInfo> commandInfos = new List<CommandInfo>();
                IExternalToolOnlineService service = this.component.GetServiceSafe<IExternalToolOnlineService>();
                string selectedFilePath = ExternalToolsCommandHelper.GetSelectedFilePath(this.component.UIFramework);
                // With no selected file path an empty list is returned.
                if (selectedFilePath != null)
                {
                    commandInfos = service.GetCommands<MergeToolCommand>(this.ToolType, selectedFilePath).ToList();
                    // Copying the window contexts onto each sub-command info gives them the same
                    // contexts as this command; the lookup expects an info registered under
                    // OriginalName.
                    CommandInfo commandInfo = this.component.CommandManager.GetCommandInfo(this.OriginalName);
                    foreach (var subCmdInfo in commandInfos)
                    {
                        subCmdInfo.WindowContexts = commandInfo.WindowContexts;
                    }
                }

                return commandInfos;
            }
        }

        public ExternalToolType ToolType { get; private set; }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // A path passed as a string parameter takes precedence over the context and the UI
            // selection.
            var file = this.GetFileFromParameters(parameters);
            if (file == null)
            {
                file = this.GetSelectedFile(context);
            }

            if (file != null)
            {
                var debugStates = file.Repository.GetService<IDebugStates>();
                // A repository without the debug states service does not block the command.
                if (debugStates != null && debugStates.IsDebuggerAttached)
                {
                    return CommandStates.Disabled;
                }

                var modificationTree = file.Repository.GetServiceSafe<IModificationTree>();
                if (modificationTree.HasModification(file))
                {
                    Modification modification = modificationTree.GetModification(file);
                    // Unmodified files, and files whose modification is Removed or LocallyDeleted,
                    // stay disabled.
                    if (modification.Type != ModificationType.Removed && modification.Type != ModificationType.LocallyDeleted)
                    {
                        return CommandStates.Enabled;
                    }
                }
            }

            return CommandStates.Disabled;
        }

        protected IFile GetSelectedFile(object context)
        {
            var providedFilePathProvider = context as IFilePathProvider;
            if (providedFilePathProvider != null && providedFilePathProvider.Path != null)
            {
                var repository = this.component.RepositoryManager.GetRepository(providedFilePathProvider.Path);
                // A path equal to the repository root, compared ignoring case, is not treated as a
                // file and falls through to the UI selection. When no repository owns the path,
                // the comparison is made against null, so the method returns null here without
                // trying the selection.
                if (providedFilePathProvider.Path.Equals(repository?.RootPath, StringComparison.InvariantCultureIgnoreCase) == false)
                {
                    return repository?.GetFile(providedFilePathProvider.Path);
                }
            }

            var selectedPath = ExternalToolsCommandHelper.GetSelectedFilePath(this.component.UIFramework);
            if (selectedPath != null)
            {
                var repository = this.component.RepositoryManager.GetRepository(selectedPath);
                return repository?.GetFile(selectedPath);
            }

            return null;
        }

        protected IFile GetFileFromParameters(object[] parameters)
        {
            if (parameters == null || parameters.Any() == false)
            {
                return null;
            }

            // Only the first string element counts; parameters of other types are ignored, and the
            // result is null when no repository owns that path.
            string filePath = parameters.OfType<string>().FirstOrDefault();
            if (filePath == null)
            {
                return null;
            }

            var repository = this.component.RepositoryManager.GetRepository(filePath);
            return repository?.GetFile(filePath);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            throw new NotSupportedException();
        }
    }
}
