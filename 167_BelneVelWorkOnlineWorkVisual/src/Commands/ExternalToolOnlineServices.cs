/*
 * Supplies compare and merge tool commands for the component. GetCommands takes the commands that
 * the external tool service offers for a file and wraps each one in a MergeToolCommand bound to
 * the component and the tool type, while the two Initialize methods yield fixed selector and quick
 * commands for compare and merge.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.Collections.Generic;

    using Syritia.Components;
    using Syritia.UIFramework;

    using JetBrains.Annotations;

    using BelneVel.Diff.Contracts;
    using BelneVel.Diff.MergeTools.DataContracts.Enums;
    using BelneVel.Diff.MergeTools.ViewModels.Commands.CompareToolCommands;
    using BelneVel.Diff.MergeTools.ViewModels.Commands.MergeToolCommands;

    public class ExternalToolOnlineServices : IExternalToolOnlineService
    {
        private readonly WorkOnlineWorkVisualComponent component;
        private readonly IExternalToolService diffService;

        /// <summary>
        /// Only diffService is checked for null; component is stored as given.
        /// </summary>
        public ExternalToolOnlineServices(WorkOnlineWorkVisualComponent component, [NotNull] IExternalToolService diffService)
        {
            if (diffService == null)
            {
                throw new ArgumentNullException(nameof(diffService));
            }

            this.component = component;

            this.diffService = diffService;
        }

        /// <summary>
        /// The generic argument is matched by exact type: MergeToolCommand gets wrapped commands,
        /// MergeToolQuickCommand is answered by the same path through recursion, and any other
        /// subclass gets an empty list.
        /// </summary>
        public IList<CommandInfo> GetCommands<T>(ExternalToolType toolType, string filePath)
            where T : MergeToolCommand
        {
            var commandsList = new List<CommandInfo>();

            if (typeof(T) == typeof(MergeToolCommand))
            {
                IList<CommandInfo> commands;
                switch (toolType)
                {
                    case ExternalToolType.Compare:
                        commands = this.diffService.GetCommands<CompareFileInfoWithToolCommand>(toolType, filePath);
                        break;

                    case ExternalToolType.Merge:
                        commands = this.diffService.GetCommands<MergeFileInfoWithToolCommand>(toolType, filePath);
                        break;

                    default:
                        // Only Compare and Merge are supported; any other tool type throws before
                        // the service is asked.
                        throw new ArgumentOutOfRangeException(nameof(toolType));
                }

                foreach (var commandInfo in commands)
                {
                    // Each CommandInfo returned by the service is changed in place: its command is
                    // replaced by a wrapper around the original, and both names are then copied
                    // from the wrapper so that they match the new command.
                    commandInfo.Command = new MergeToolCommand(this.component, commandInfo.Command)
                                              {
                                                  ToolType = toolType
                                              };

                    commandInfo.OriginalName = commandInfo.Command.OriginalName;
                    commandInfo.SystemName = commandInfo.Command.OriginalName;
                    commandsList.Add(commandInfo);
                }

                return commandsList;
            }

            if (typeof(T) == typeof(MergeToolQuickCommand))
            {
                return this.GetCommands<MergeToolCommand>(toolType, filePath);
            }

            return commandsList;
        }

        /// <summary>
        /// The commands are yielded lazily, so each enumeration creates new command instances.
        /// </summary>
        public IEnumerable<Command> InitializeCollectionCommands()
        {
            yield return new MergeToolSelectorCommand(this.component, ExternalToolType.Compare, "DiffComponent.CompareWith");

            yield return new MergeToolSelectorCommand(this.component, ExternalToolType.Merge, "DiffComponent.MergeWith");
        }

        public IEnumerable<Command> InitializeQuickCommands()
        {
            yield return new MergeToolQuickCommandTree(this.component, "WorkOnline.DiffComponent.CompareWith")
            {
                ToolType = ExternalToolType.Compare
            };

            yield return new MergeToolQuickCommandTree(this.component, "WorkOnline.DiffComponent.MergeWith")
            {
                ToolType = ExternalToolType.Merge
            };

            // Only compare gets a third, dialog-based quick command; merge has none.
            yield return new CompareQuickCommandDialog(this.component, "WorkOnline.DiffComponent.CompareWith");
        }
    }
}
