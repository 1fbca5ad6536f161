/*
 * Shows a named Syritia context menu at the mouse cursor after pruning items that would be
 * useless. ShowContextMenu loads the menu, filters its items recursively, then shows it. The
 * command manager is consulted to tell plain commands from collection commands and from items that
 * only group submenus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.UIFramework;
using Syritia.Components;
using JetBrains.Annotations;
using Size = System.Drawing.Size;

namespace BelneVel.UpdateManager
{
    [UsedImplicitly]
    public class UpdateManagerContextMenuLoader : IContextMenuLoader
    {
        #region .ctor

        /// <summary>
        /// All three dependencies are required; a null argument throws ArgumentNullException.
        /// </summary>
        public UpdateManagerContextMenuLoader([NotNull] IUIFramework2 uiFramework, [NotNull] ISyritiaContextMenuManager2 menuManager, [NotNull] ISyritiaCommandManager commandManager)
        {
            this.uiFramework = uiFramework ?? throw new ArgumentNullException(nameof(uiFramework));
            this.menuManager = menuManager ?? throw new ArgumentNullException(nameof(menuManager));
            this.commandManager = commandManager ?? throw new ArgumentNullException(nameof(commandManager));
        }

        #endregion

        #region Methods (public)

        /// <summary>
        /// Filtering happens before Show, so the user only ever sees the pruned menu; a null name
        /// throws from LoadContextMenu.
        /// </summary>
        public void ShowContextMenu(string contextMenuName)
        {
            var syritiaContextMenu = LoadContextMenu(contextMenuName);
            FilterContextMenuItems(syritiaContextMenu.Items);
            Show(syritiaContextMenu);
        }

        #endregion

        #region Methods (private static)

        /// <summary>
        /// A flags test: a status with Enabled plus other bits still counts as enabled.
        /// </summary>
        private static bool IsMenuEnabled(ISyritiaContextMenuItem menuItem) => (menuItem.Status & CommandStates.Enabled) == CommandStates.Enabled;

        /// <summary>
        /// A separator has no command name and the display name "-"; separators are never removed,
        /// even if their neighbours are.
        /// </summary>
        private static bool IsSeparator(ISyritiaContextMenuItem item) =>
            string.IsNullOrEmpty(item.CommandName) && item.DisplayName == "-";

        #endregion

        #region Methods (private)

        /// <summary>
        ///     Remove from context menus all menu items that are invisible or disabled,
        ///     except items that spawn submenus.
        ///     This generates less visual noise within users context menus.
        /// </summary>
        /// <param name="items">Collection of available context menu items.</param>
        private void FilterContextMenuItems(ISyritiaContextMenuItemCollection items)
        {
            // Removals are collected and applied after the loop, so the collection is not changed
            // while it is being enumerated.
            var itemsToRemove = new List<ISyritiaContextMenuItem>();

            foreach (ISyritiaContextMenuItem menuItem in items)
            {
                if (IsSeparator(menuItem))
                {
                    continue;
                }

                // A disabled item that spawns no submenu, or a collection command with no
                // sub-commands, is removed; such an item can also be queued again below if it is
                // a parent, so Remove may see it twice.
                if ((!IsMenuEnabled(menuItem) && !IsMenuWithChildren(menuItem)) || IsEmptyCollection(menuItem))
                {
                    itemsToRemove.Add(menuItem);
                }

                // Only items treated as having children are searched recursively.
                if (!IsMenuWithChildren(menuItem))
                {
                    continue;
                }

                // Children are filtered first so a submenu emptied by filtering can be dropped
                // below.
                FilterContextMenuItems(menuItem.SubItems);

                // A parent left with no sub-items after filtering is removed as well.
                if (menuItem.SubItems == null || menuItem.SubItems.Count == 0)
                {
                    itemsToRemove.Add(menuItem);
                }
            }

            itemsToRemove.ForEach(items.Remove);
        }

        /// <summary>
        /// True only for an item whose command name is registered and whose command info has a
        /// non-null Command of type Collection.
        /// </summary>
        private bool IsCollectionCommand(ISyritiaContextMenuItem menuItem)
        {
            if (string.IsNullOrEmpty(menuItem.CommandName) || !commandManager.Contains(menuItem.CommandName))
            {
                return false;
            }

            var commandInfo = commandManager.GetCommandInfo(menuItem.CommandName);

            return commandInfo?.Command != null && commandInfo.CommandType == CommandType.Collection;
        }

        /// <summary>
        /// Only reached through IsEmptyCollection after IsCollectionCommand returned true, so the
        /// command info and Command are non-null and the cast matches a Collection command.
        /// </summary>
        private bool IsCollectionCommandEmpty(ISyritiaContextMenuItem menuItem) => ((CollectionCommand)commandManager.GetCommandInfo(menuItem.CommandName).Command).SubCommandInfos.Count == 0;

        private bool IsEmptyCollection(ISyritiaContextMenuItem item) => IsCollectionCommand(item) && IsCollectionCommandEmpty(item);

        /// <summary>
        /// An item counts as a parent when it has no command name, has sub-items, or names a
        /// command the manager does not know.
        /// </summary>
        private bool IsMenuWithChildren(ISyritiaContextMenuItem menuItem) => menuItem.CommandName == null || menuItem.SubItems.Any() || !commandManager.Contains(menuItem.CommandName);

        private ISyritiaContextMenu2 LoadContextMenu(string menuName)
        {
            if (menuName == null)
            {
                throw new ArgumentNullException(nameof(menuName));
            }

            return menuManager.GetContextMenu(menuName);
        }

        /// <summary>
        ///     Show given context menu.
        ///     Displayed at the location of the cursor.
        /// </summary>
        /// <param name="contextMenu">Context menu to be shown.</param>
        private void Show([NotNull] ISyritiaContextMenu2 contextMenu)
        {
            // The menu is shown on the owner of the UI parent form; the cursor's screen position
            // is converted to that form's client coordinates because Show takes client X and Y.
            Form mainForm = ((Form)uiFramework.UIParent).Owner;

            System.Drawing.Point mousePosition = Cursor.Position;
            mousePosition = mainForm.PointToClient(mousePosition);
            contextMenu.Show(mainForm, mousePosition.X, mousePosition.Y);
        }

        #endregion

        #region Fields (private)

        private readonly ISyritiaCommandManager commandManager;
        private readonly ISyritiaContextMenuManager2 menuManager;
        private readonly IUIFramework2 uiFramework;

        #endregion
    }
}
