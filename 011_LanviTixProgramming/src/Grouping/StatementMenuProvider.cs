/*
 * Builds the statement menu tree from the groups and commands supplied by
 * IStatementCommandManager. GetRootMenuItems first replaces context-aware commands with instances
 * bound to the given IProgrammingContext, then creates one MenuGroup per statement group. It links
 * each group under the parents named in its GroupDescriptions, places each command the same way,
 * and asks the group with identifier Root for its menu items. Anything whose descriptions name no
 * registered parent falls back to Miscellaneous with int.MaxValue. The returned StatementMenuItems
 * owns the disposable context commands, so callers dispose it when the menu is discarded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JetBrains.Annotations;
using LanviTix.Programming.Grouping.Interfaces;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Grouping
{
    [Export(typeof(IStatementMenuProvider))]
    public class StatementMenuProvider : IStatementMenuProvider, IDisposable
    {
        [CanBeNull]
        private readonly IRecentCommandManager recentCommandsManager;
        private readonly IStatementCommandManager statementCommandManager;

        /// <summary>
        /// MEF calls this constructor. The recent-command manager is optional (AllowDefault) and
        /// may be null, while the statement command manager is required.
        /// </summary>
        [ImportingConstructor]
        public StatementMenuProvider([Import] [NotNull] IStatementCommandManager statementCommandManager,
                                     [Import(AllowDefault = true)] [CanBeNull] IRecentCommandManager recentCommandsManager)
        {
            this.statementCommandManager = statementCommandManager ?? throw new ArgumentNullException(nameof(statementCommandManager));
            this.recentCommandsManager = recentCommandsManager;
        }

        /// <summary>
        /// Disposes only the optional recent-command manager; the per-call context commands belong
        /// to the StatementMenuItems returned by GetRootMenuItems.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The whole tree is rebuilt on every call, so each menu gets freshly bound context
        /// commands and its own set to dispose.
        /// </summary>
        public IStatementMenuItems GetRootMenuItems(IProgrammingContext programmingContext)
        {
            var statementGroups = statementCommandManager.GetStatementGroups();
            var statementCommands = statementCommandManager.GetStatementCommands();

            // Capacity equals the command count, because each input command yields exactly one
            // output command: either itself or its context-bound instance.
            var statementCommandsForContext = new List<IStatementCommand>(statementCommands.Count);
            var disposables = new List<IDisposable>();

            foreach (IStatementCommand command in statementCommands)
            {
                if (command is IStatementContextCommand contextCommand)
                {
                    // The context command is replaced rather than kept alongside, so the menu
                    // shows only the instance bound to programmingContext.
                    IStatementContextCommand createdForContext = contextCommand.CreateForContext(programmingContext);
                    statementCommandsForContext.Add(createdForContext);
                    // Only instances created here are tracked for disposal; ordinary commands are
                    // shared and are never disposed by the result.
                    if (createdForContext is IDisposable disposable)
                    {
                        disposables.Add(disposable);
                    }
                }
                else
                {
                    statementCommandsForContext.Add(command);
                }
            }

            var rootGroup = BuildMenu(statementGroups, statementCommandsForContext);
            var menuItems = rootGroup.CreateMenuItems();

            return new StatementMenuItems(menuItems, disposables);
        }

        /// <summary>
        /// Does nothing when disposing is false; the only resource held here is the recent-command
        /// manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                recentCommandsManager?.Dispose();
            }
        }

        /// <summary>
        /// Links the MenuGroup for statementGroup under every registered group named in its
        /// GroupDescriptions. For example, LoopsGroup names LogicMain, so the Loops menu group
        /// becomes a child of the LogicMain menu group. The group's own identifier must already be
        /// in existingGroups, which CreateGroupDictionary guarantees.
        /// </summary>
        private static void AddGroupToParentGroup(IDictionary<string, MenuGroup> existingGroups, IStatementGroup statementGroup)
        {
            var descriptions = statementGroup.GroupDescriptions;
            // A group with null descriptions is not linked under any parent, so it is reachable
            // only if it is the one with identifier Root.
            if (descriptions == null)
            {
                return;
            }

            // Add statementGroup to for every GroupDescription
            var added = false;
            foreach (var description in descriptions)
            {
                // Unknown parent identifiers are skipped. A group whose descriptions all miss, or
                // whose array is empty, reaches the Miscellaneous fallback below.
                if (existingGroups.TryGetValue(description.GroupIdentifier, out var parentMenuGroup))
                {
                    parentMenuGroup.AddChildGroup(existingGroups[statementGroup.Identifier], description);
                    added = true;
                }
            }

            if (!added)
            {
                // Requires a group with identifier Miscellaneous; the dictionary indexer throws
                // KeyNotFoundException if none is registered.
                existingGroups["Miscellaneous"].AddChildGroup(existingGroups[statementGroup.Identifier], new GroupDescription("Miscellaneous", int.MaxValue));
            }
        }

        /// <summary>
        /// Commands are placed by the same parent lookup as groups. If no Miscellaneous group
        /// exists, unmatched commands are dropped instead of causing a throw. The returned
        /// MenuGroup is the one registered as Root, so a group with that identifier must be among
        /// statementGroups.
        /// </summary>
        private static MenuGroup BuildMenu(ICollection<IStatementGroup> statementGroups, ICollection<IStatementCommand> commands)
        {
            // Create Menu groups
            var existingGroups = CreateGroupDictionary(statementGroups);

            // Get the misc menu
            var miscGroup = existingGroups.ContainsKey("Miscellaneous") ? existingGroups["Miscellaneous"] : null;

            // Create sub menus
            foreach (var command in commands)
            {
                var added = false;
                // Null descriptions count as no match and send the command to the Miscellaneous
                // fallback.
                if (command.GroupDescriptions != null)
                {
                    foreach (var description in command.GroupDescriptions)
                    {
                        if (existingGroups.TryGetValue(description.GroupIdentifier, out var parentMenuGroup))
                        {
                            // A command whose descriptions match two registered groups is added to
                            // both, appearing twice in the menu.
                            parentMenuGroup.AddCommand(command, description);
                            added = true;
                        }
                    }
                }

                if (!added)
                {
                    miscGroup?.AddCommand(command, new GroupDescription("Miscellaneous", int.MaxValue));
                }
            }

            // Return root menu
            return existingGroups["Root"];
        }

        /// <summary>
        /// Works in two passes. All MenuGroups are created before any linking, so a parent is found
        /// no matter what order the groups arrive in. If two groups share an Identifier, the later
        /// one replaces the earlier in the dictionary.
        /// </summary>
        [NotNull]
        private static Dictionary<string, MenuGroup> CreateGroupDictionary([NotNull] ICollection<IStatementGroup> statementGroups)
        {
            var groupDict = new Dictionary<string, MenuGroup>();
            foreach (var statementGroup in statementGroups)
            {
                var menuGroup = new MenuGroup(statementGroup);
                groupDict[statementGroup.Identifier] = menuGroup;
            }

            foreach (var parentCandidateGroup in statementGroups)
            {
                AddGroupToParentGroup(groupDict, parentCandidateGroup);
            }

            return groupDict;
        }

        /// <summary>
        /// Result of one GetRootMenuItems call. It owns the context-bound commands created for that
        /// call and releases them at most once.
        /// </summary>
        private sealed class StatementMenuItems : IStatementMenuItems, IDisposable
        {
            [NotNull]
            [ItemNotNull]
            private readonly List<IStatementMenuItem> menuItems;

            [NotNull]
            private readonly List<IDisposable> disposables;

            /// <summary>
            /// Set on the first Dispose, so later calls release nothing.
            /// </summary>
            private bool disposed;

            public StatementMenuItems([NotNull]
                                      [ItemNotNull]
                                      List<IStatementMenuItem> menuItems,
                                      [NotNull]
                                      List<IDisposable> disposables)
            {
                this.menuItems = menuItems;
                this.disposables = disposables;
            }

            [NotNull]
            [ItemNotNull]
            public IReadOnlyList<IStatementMenuItem> RootItems => menuItems;

            public void Dispose()
            {
                Dispose(disposing: true);
            }

            private void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                        // Dispose menu items:
                        foreach (var disposable in disposables)
                        {
                            // Only the collected context commands are disposed; the menu items in
                            // RootItems are not disposed here.
                            disposable.Dispose();
                        }

                        // Clearing drops the references to commands that are already disposed.
                        disposables.Clear();
                    }
                }

                disposed = true;
            }
        }
    }
}
