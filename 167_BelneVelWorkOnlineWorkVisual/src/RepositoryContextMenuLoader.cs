/*
 * Builds context menus for the repository explorer tree and the synchronize dialog and shows them
 * at the mouse position. For the tree, it loads the configured menu and inserts the selected
 * item's default commands at the top. It then recursively removes disabled entries, empty
 * collection commands and submenus left without children before showing the menu. Nothing is shown
 * unless the UI parent form has an owner.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;

namespace BelneVel.WorkOnlineWorkVisual
{
    internal class RepositoryContextMenuLoader
    {
        [NotNull]
        private readonly ISyritiaCommandManager commandManager;

        [NotNull]
        private readonly DefaultCommandLoader defaultCommandLoader;

        [NotNull]
        private readonly ISyritiaContextMenuManager2 menuManager;

        [NotNull]
        private readonly IUIFramework2 uiFramework;

        public RepositoryContextMenuLoader([NotNull] IUIFramework2 uiFramework,
            [NotNull] ISyritiaContextMenuManager2 menuManager,
            [NotNull] ISyritiaCommandManager commandManager,
            [NotNull] DefaultCommandLoader defaultCommandLoader)
        {
            if (uiFramework == null)
                throw new ArgumentNullException(nameof(uiFramework));
            if (menuManager == null)
                throw new ArgumentNullException(nameof(menuManager));
            if (commandManager == null)
                throw new ArgumentNullException(nameof(commandManager));
            if (defaultCommandLoader == null)
                throw new ArgumentNullException(nameof(defaultCommandLoader));

            this.uiFramework = uiFramework;
            this.menuManager = menuManager;
            this.commandManager = commandManager;
            this.defaultCommandLoader = defaultCommandLoader;
        }

        /// <summary>
        /// The synchronize dialog menu is shown as configured, with no default commands and no
        /// filtering. It is skipped when the manager returns no menu.
        /// </summary>
        public void ShowSynchronizeDialogContextMenu()
        {
            var contextMenu = Load("BelneVel.SynchronizeDialog");
            if (contextMenu == null)
                return;

            Show(contextMenu);
        }

        public void ShowTreeContextMenu()
        {
            object selectedItem = uiFramework.GetSingleSelectedObject();
            ISyritiaContextMenu2 contextMenu = Load("BelneVel.RepositoryExplorer");
            AddDefaultCommands(contextMenu, selectedItem);
            FilterContextMenuItems(contextMenu.Items);
            Show(contextMenu);
        }

        private static bool IsMenuEnabled(ISyritiaContextMenuItem menuItem)
        {
            // Tests the Enabled flag, so a status that combines Enabled with other bits still
            // counts as enabled.
            return (menuItem.Status & Syritia.Components.CommandStates.Enabled) == Syritia.Components.CommandStates.Enabled;
        }

        private void AddDefaultCommands(ISyritiaContextMenu2 contextMenu, object selectedItem)
        {
            if (selectedItem == null)
                return;

            var defaultCommands = defaultCommandLoader.GetAvailableDefaultCommands(selectedItem);
            if (defaultCommands == null || defaultCommands.Count == 0)
                return;

            // Trace with commands A (disabled), B (enabled), C and D: A and B go in at positions 0
            // and 1, "OpenWithMenu" at 2 holds C and D, and the separator lands at 3. If no
            // command is enabled, all of them stay top-level and no submenu is created.
            bool isDefaultAdded = false;
            ISyritiaContextMenuItem openWithMenu = null;
            int menuInsertPosition = 0;

            foreach (var defaultCommand in defaultCommands)
            {
                if (!isDefaultAdded)
                {
                    var menuItem = contextMenu.CreateMenuItem(defaultCommand.Command.OriginalName);
                    contextMenu.Items.Insert(menuInsertPosition, menuItem);
                    menuInsertPosition++;

                    // Uses exact equality here, unlike IsMenuEnabled, so a status with extra flags
                    // beyond Enabled does not end the top-level run.
                    if (menuItem.Status == Syritia.Components.CommandStates.Enabled)
                        isDefaultAdded = true;
                }
                else
                {
                    if (openWithMenu == null)
                    {
                        openWithMenu = contextMenu.CreateMenuItem(null);
                        openWithMenu.DisplayName = "OpenWithMenu";
                        contextMenu.Items.Insert(menuInsertPosition, openWithMenu);
                        menuInsertPosition++;
                    }

                    var menuItem = contextMenu.CreateMenuItem(defaultCommand.Command.OriginalName);
                    openWithMenu.SubItems.Add(menuItem);
                }
            }

            var spacer = contextMenu.CreateMenuItem(null);
            spacer.DisplayName = "-";
            // A separator always follows the default block whenever at least one default command
            // exists.
            contextMenu.Items.Insert(menuInsertPosition, spacer);
        }

        private void FilterContextMenuItems(ISyritiaContextMenuItemCollection items)
        {
            // Walks backwards so that removing an item does not shift the indices of items not yet
            // visited.
            for (int index = items.Count - 1; index >= 0; index--)
            {
                var item = items[index];
                // Separators are kept as they are, including the one after the default block, even
                // when every item above it is removed.
                if (string.IsNullOrEmpty(item.CommandName) && item.DisplayName == "-")
                    continue;

                if (!IsMenuEnabled(item))
                {
                    items.Remove(item);
                    continue;
                }

                // A collection command stays only if it has sub-commands; its SubItems are not
                // filtered further.
                if (IsCollectionCommand(item))
                {
                    if (IsCollectionCommandEmpty(item))
                        items.Remove(item);
                    continue;
                }

                // Container items are filtered recursively and dropped once empty. Enabled plain
                // command items fall through all checks and stay.
                if (IsMenuWithChilds(item))
                {
                    FilterContextMenuItems(item.SubItems);
                    if (item.SubItems == null || item.SubItems.Count == 0)
                        items.Remove(item);
                    continue;
                }
            }
        }

        private bool IsCollectionCommand(ISyritiaContextMenuItem menuItem)
        {
            if (string.IsNullOrEmpty(menuItem.CommandName) || !commandManager.Contains(menuItem.CommandName))
                return false;
            var commandInfo = commandManager.GetCommandInfo(menuItem.CommandName);
            return commandInfo?.Command != null && commandInfo.CommandType == CommandType.Collection;
        }

        private bool IsCollectionCommandEmpty(ISyritiaContextMenuItem menuItem)
        {
            // Called only after IsCollectionCommand returned true, so the command exists and the
            // cast matches its collection type.
            return ((CollectionCommand) commandManager.GetCommandInfo(menuItem.CommandName).Command)
                    .SubCommandInfos.Count == 0;
        }

        private bool IsMenuWithChilds(ISyritiaContextMenuItem menuItem)
        {
            // Treats an item as a container when it has no command name, already has sub-items, or
            // names a command the manager does not know.
            return menuItem.CommandName == null || menuItem.SubItems.Any() ||
                   !commandManager.Contains(menuItem.CommandName);
        }

        private ISyritiaContextMenu2 Load([NotNull] string menuName)
        {
            if (menuName == null)
                throw new ArgumentNullException(nameof(menuName));

            var contextMenu = menuManager.GetContextMenu(menuName);
            return contextMenu;
        }

        private void Show([NotNull] ISyritiaContextMenu2 contextMenu)
        {
            // The menu is hosted on the owner of the UI parent form. The cast throws if UIParent
            // is not a Form, and a form without an owner means no menu is shown.
            var owner = ((Form) uiFramework.UIParent).Owner;
            if (owner == null)
                return;

            var mousePosition = Cursor.Position;
            // Converts the cursor's screen position into the owner's client coordinates, which is
            // what Show expects.
            mousePosition = owner.PointToClient(mousePosition);
            contextMenu.Show(owner, mousePosition.X, mousePosition.Y);
        }
    }
}
