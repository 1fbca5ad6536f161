using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common.Contracts;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Form = System.Windows.Forms.Form;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;

namespace BelneVel.EditorsAdapter.Common
{
  /// <summary>
  ///   Wrapper around Syritia ContextMenuManager for signal manager.
  /// </summary>
  public class AutomationFrameworkContextMenuHandler : IContextMenuHandler
  {
    #region Constants

    /// <summary>
    /// Display name that marks a separator item. Separators are left out when judging whether all
    /// sub items are disabled.
    /// </summary>
    private const string MenuSeperator = "-";

    #endregion

    #region Fields

    /// <summary>
    /// Created on first use by TraceLogger.
    /// </summary>
    private IOutputWindow traceLogger;

    #endregion

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="AutomationFrameworkContextMenuHandler" /> class.
    /// </summary>
    /// <param name="contextMenuManager">The context menu manager.</param>
    /// <param name="uiFramework">The UI framework.</param>
    public AutomationFrameworkContextMenuHandler(ISyritiaContextMenuManager2 contextMenuManager, IUIFramework2 uiFramework)
    {
      this.ContextMenuManager = contextMenuManager;
      this.UiFramework = uiFramework;
    }

    #endregion

    #region Implementation of IContextMenu

    /// <summary>
    ///   Opens the context menu with the given mouse event args for the given menu names.
    /// </summary>
    /// <param name="contextMenu"></param>
    /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
    /// <param name="contextMenuNames">Names of the context menus.</param>
    public void OpenContextMenu(ContextMenu contextMenu, MouseButtonEventArgs e, params string[] contextMenuNames)
    {
      // The mouse event args are ignored; the menu is placed at the current cursor position.
      this.OpenContextMenu(contextMenu, contextMenuNames);
    }

    /// <summary>
    ///   Opens the context menu for the given menu names.
    /// </summary>
    /// <param name="contextMenu"></param>
    /// <param name="contextMenuNames">Names of the context menus.</param>
    public void OpenContextMenu(ContextMenu contextMenu, params string[] contextMenuNames)
    {
      // Any failure while building, filtering or showing the menu is logged and never thrown to
      // the caller.
      try
      {
        // A null or empty name list opens nothing.
        if (contextMenuNames == null || contextMenuNames.Length == 0)
        {
          return;
        }

        // The first name creates the menu and each later name appends its items to it.
        ISyritiaContextMenu2 menu = null;
        try
        {
          foreach (var manuName in contextMenuNames)
          {
            menu = this.AddCommandsToContextMenu(menu, manuName);
            if (menu == null)
            {
              // Only the first lookup can yield null here, because later lookups return the
              // existing menu. That ends the call without showing anything.
              return;
            }
          }
        }
        catch (Exception exc)
        {
          // A failure partway through the merge is logged, and the items merged so far are still
          // shown.
          DebugLogger.WriteError(exc);
        }

        if (menu != null)
        {
          this.FilterMenu(menu.Items);
          // If UIParent is not a Windows Forms Form, this cast throws and the outer catch logs it.
          // The menu is shown relative to the form's owner.
          var syritiaForm = (Form)this.UiFramework.UIParent;
          var control = syritiaForm.Owner;
          // Cursor.Position is in screen coordinates and is converted to the owner's client
          // coordinates before Show.
          var mousePosition = Cursor.Position;
          mousePosition = control.PointToClient(mousePosition);
          menu.Show(control, mousePosition.X, mousePosition.Y);
        }
          }
      catch (Exception exc)
      {
        DebugLogger.WriteError(exc);
      }
    }

    #endregion

    #region Properties

    /// <summary>
    ///   Context menu manager from Automationframework
    /// </summary>
    protected ISyritiaContextMenuManager2 ContextMenuManager { get; set; }

    /// <summary>
    ///   SYRITIA UIFramework.
    /// </summary>
    protected IUIFramework2 UiFramework { get; set; }
    #endregion

    #region Methods

    /// <summary>
    ///   Adds the commands to context menu.
    /// </summary>
    /// <param name="menu">The menu.</param>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    protected virtual ISyritiaContextMenu2 AddCommandsToContextMenu(ISyritiaContextMenu2 menu, string name)
    {
      // Create context menu
      if (menu == null)
      {
        // The first lookup may return null, which stops OpenContextMenu.
        return this.ContextMenuManager.GetContextMenu(name);
      }

      ISyritiaContextMenu2 newMenu;
      try
      {
        // A later lookup that throws or returns null leaves the existing menu unchanged.
        newMenu = this.ContextMenuManager.GetContextMenu(name);
        if (newMenu == null)
        {
          return menu;
        }
      }
      catch (Exception)
      {
        return menu;
      }

      // add new context menu items to the main context menu
      for (var index = 0; index < newMenu.Items.Count; index++)
      {
        // Items are copied one by one into the first menu; the looked-up menu itself is not shown.
        menu.Items.Add(newMenu.Items[index]);
      }

      return menu;
    }

    public IOutputWindow TraceLogger =>
        this.traceLogger ?? (this.traceLogger = OutputWindow.GetInstance("BelneVel.EditorsAdapter"));

    #endregion

    /// <summary>
    /// Filter Context Menu items.
    /// If all sub items are disabled, the menu item is disabled, too.
    /// </summary>
    /// <param name="menuItems"></param>
    private void FilterMenu(IEnumerable<ISyritiaContextMenuItem> menuItems)
    {
      // Only top-level items are examined; nested submenus are not visited.
      foreach (var menuItem in menuItems)
      {
        // filter all parent menu items where all sub items are disabled
        if (menuItem.SubItems.Count > 0)
        {
          // All over an empty sequence is true, so a parent whose sub items are all separators is
          // disabled too.
          if (menuItem.SubItems.Where(s => !s.DisplayName.Equals(MenuSeperator)).All(s => s.Status == CommandStates.Disabled))
          {
            // All sub items are disabled, so set menu item disabled, too.
            menuItem.Status = CommandStates.Disabled;
            var text = $"All sub items of menu item '{menuItem.DisplayName}' are disabled. Set item to disabled, too. [AutomationFrameworkContextMenu]";
            this.TraceLogger.Debug(text);
          }
        }
      }
    }
  }
}
