using System;
using System.Linq;
using System.Windows.Forms;
using Syritia.UIFramework;
using JetBrains.Annotations;
using MenuStatus = Syritia.Components.CommandStates;

namespace BelneVel.Debugging
{
/// <summary>
/// Creates and shows the watch window context menu.
/// </summary>
public class WatchWindowContextMenuLoader
{
    private readonly ISyritiaCommandManager commandManager;
    private readonly ISyritiaContextMenuManager2 menuManager;
    private readonly IUIFramework2 uiFramework;


    public WatchWindowContextMenuLoader([NotNull] IUIFramework2 uiFramework, [NotNull] ISyritiaContextMenuManager2 menuManager, [NotNull] ISyritiaCommandManager commandManager)
    {
        if (uiFramework == null)
            throw new ArgumentNullException("uiFramework");
        if (menuManager == null)
            throw new ArgumentNullException("menuManager");
        if (commandManager == null)
            throw new ArgumentNullException("commandManager");

        this.uiFramework = uiFramework;
        this.menuManager = menuManager;
        this.commandManager = commandManager;
    }


    public void ShowContextMenu()
    {
        // The menu is looked up by name on each call; if it is not registered, nothing is shown.
        ISyritiaContextMenu2 menu = this.Load("BelneVel.WatchWindow");
        if (menu == null)
            return;
        // Filtering changes the loaded menu's item collection in place before it is shown.
        this.FilterContextMenuItems(menu.Items);
        this.Show(menu);
    }


    /// <summary>
    /// The item counts as enabled only when the Enabled flag is set, whatever other flags are
    /// present.
    /// </summary>
    private static bool IsMenuEnabled(ISyritiaContextMenuItem menuItem)
    {
        return (menuItem.Status & MenuStatus.Enabled) == MenuStatus.Enabled;
    }


    /// <summary>
    /// Processing a context menu item and it's sub items.
    /// </summary>
    /// <param name="items">The context menu items.</param>
    private void FilterContextMenuItems(ISyritiaContextMenuItemCollection items)
    {
        // Goes backward so removing an item does not shift the indexes still to be visited.
        for (int i = items.Count - 1; i >= 0; i--)
        {
            ISyritiaContextMenuItem menuItem = items[i];
            // Separators (no command and "-" as name) are always kept, even when they end up
            // first, last or next to each other.
            if (!string.IsNullOrEmpty(menuItem.CommandName) || menuItem.DisplayName != "-")   //separator
            {
                if (!IsMenuEnabled(menuItem))
                    items.Remove(menuItem);
                else if (this.IsCollectionCommand(menuItem))
                {
                    if (this.IsCollectionCommandEmpty(menuItem))
                        items.Remove(menuItem);
                }
                else if (this.IsMenuWithChilds(menuItem))
                {
                    this.FilterContextMenuItems(menuItem.SubItems);
                    if (menuItem.SubItems == null || menuItem.SubItems.Count == 0)
                        items.Remove(menuItem);
                }
            }
        }
    }


    /// <summary>
    /// Determines whether the specified menu item is a command of type collection command. 
    /// </summary>
    /// <param name="menuItem">The menu item.</param>
    /// <returns>
    ///   <c>true</c> if the specified menu item is a collection command; otherwise, <c>false</c>.
    /// </returns>
    private bool IsCollectionCommand(ISyritiaContextMenuItem menuItem)
    {
        // An unknown command name is not a collection command, which makes the item fall through
        // to the submenu check.
        if (string.IsNullOrEmpty(menuItem.CommandName) || !this.commandManager.Contains(menuItem.CommandName))
            return false;

        CommandInfo commandInfo = this.commandManager.GetCommandInfo(menuItem.CommandName);
        return commandInfo != null && commandInfo.Command != null && commandInfo.CommandType == CommandType.CollectionCommand;
    }


    /// <summary>
    /// Determines whether the specified menu item collection command is empty.
    /// </summary>
    /// <param name="menuItem">The menu item.</param>
    /// <returns>
    ///   <c>true</c> if the specified menu item is empty; otherwise, <c>false</c>.
    /// </returns>
    private bool IsCollectionCommandEmpty(ISyritiaContextMenuItem menuItem)
    {
        // Only called after IsCollectionCommand returned true, so the lookup and the cast are
        // expected to succeed.
        CollectionCommand collectionCommand = (CollectionCommand)this.commandManager.GetCommandInfo(menuItem.CommandName).Command;
        return collectionCommand.SubCommandInfos.Count == 0;
    }


    /// <summary>
    /// Determines whether the specified menu item is a menu with any childs.
    /// </summary>
    /// <param name="menuItem">The menu item.</param>
    /// <returns>
    ///   <c>true</c> if the specified menu item is menu with child; otherwise, <c>false</c>.
    /// </returns>
    private bool IsMenuWithChilds(ISyritiaContextMenuItem menuItem)
    {
        // True for items with no command, with children, or with a command the manager does not
        // know.
        return menuItem.CommandName == null || menuItem.SubItems.Any() || !this.commandManager.Contains(menuItem.CommandName);
    }


    /// <summary>
    /// Loads the menu with the name <see cref="menuName"/> from the menu manager.
    /// </summary>
    /// <param name="menuName">The name of the menu.</param>
    private ISyritiaContextMenu2 Load(string menuName)
    {
        if (menuName == null)
            throw new ArgumentNullException("menuName");

        ISyritiaContextMenu2 menu = this.menuManager.GetContextMenu(menuName);
        if (menu == null)
            return null;

        return menu;
    }


    /// <summary>
    /// The menu is placed at the cursor in the client coordinates of the owner of the UI parent
    /// form. This assumes UIParent is a Form that has an Owner.
    /// </summary>
    private void Show([NotNull] ISyritiaContextMenu2 contextMenu)       // show the context menu at the current mouse point
    {
        Form parent = ((Form)this.uiFramework.UIParent).Owner;
        var pt = Cursor.Position;
        pt = parent.PointToClient(pt);
        contextMenu.Show(parent, pt.X, pt.Y);
    }
}
}
