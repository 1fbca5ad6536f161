namespace LanviTix.Programming.Menu
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provides an item for a menu.
    /// </summary>
    public class MenuItemAction
    {
        /// <summary>
        /// Only the factories below call this. Separators set no fields, groups set Header and
        /// SubItems, and actions set everything except SubItems.
        /// </summary>
        private MenuItemAction(MenuItemType itemType, string header, string iconName, TelveVo.UX.Shared.IActionItem action, IList<MenuItemAction> subItems)
        {
            this.ItemType = itemType;
            this.Header = header;
            this.IconName = iconName;
            this.Action = action;
            this.SubItems = subItems;
        }

        /// <summary>
        /// Gets the item type.
        /// </summary>
        public MenuItemType ItemType { get; }

        /// <summary>
        /// Gets the header.
        /// </summary>
        public string Header { get; }

        /// <summary>
        /// Gets the icon name.
        /// </summary>
        public string IconName { get; }

        /// <summary>
        /// Gets the action.
        /// </summary>
        public TelveVo.UX.Shared.IActionItem Action { get; }

        /// <summary>
        /// Gets the sub items.
        /// </summary>
        public IList<MenuItemAction> SubItems { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        public bool IsEnabled => this.Action == null || this.Action.CanExecute;

        /// <summary>
        /// Gets a value indicating whether this instance is checkable.
        /// </summary>
        public bool IsCheckable => this.ItemType == MenuItemType.Toggle;

        /// <summary>
        /// Gets a string that is used to distinguish between the different invocation implementations.
        /// </summary>
        public string AttachTo
        {
            get
            {
                // Groups and separators have no invocation, so they return an empty string.
                if (this.ItemType == MenuItemType.Group || this.ItemType == MenuItemType.Separator)
                {
                    return string.Empty;
                }

                // Any action that is not an ActionItem falls back to "Execute".
                if (!(this.Action is TelveVo.UX.Shared.ActionItem item))
                {
                    return "Execute";
                }

                return item.AttachTo;
            }
        }
        #region Statics

        /// <summary>
        /// Creates a separator instance.
        /// </summary>
        public static MenuItemAction CreateSeparator()
        {
            return new MenuItemAction(MenuItemType.Separator, null, null, null, null);
        }

        /// <summary>
        /// Creates a group instance.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="subItems">The sub items.</param>
        public static MenuItemAction CreateGroup(string header, IList<MenuItemAction> subItems)
        {
            return new MenuItemAction(MenuItemType.Group, header, null, null, subItems);
        }

        /// <summary>
        /// Creates an action instance.
        /// </summary>
        /// <param name="action">The action. Cannot be <see langword="null" />.</param>
        public static MenuItemAction CreateAction(TelveVo.UX.Shared.IActionItem action)
        {
            // Control types whose names are listed here become checkable menu items. The HashSet
            // uses the default comparer, so matching is case-sensitive.
            var toggles = new HashSet<string>()
            {
                "ToggleButton",
                "BigToggleButton",
                "ExToggleButton",
                "FullToggleButton",
                "CheckBoxTool",
                "CheckableMenuTool",
            };

            MenuItemType type = action.ControlType != null && toggles.Contains(action.ControlType) ?
                MenuItemType.Toggle :
                MenuItemType.NormalAction;

            return new MenuItemAction(type, action.Content, action.IconName, action, null);
        }
        #endregion

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public void Execute()
        {
            // For separators and groups Action is null, so nothing happens.
            this.Action?.Execute();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            switch (this.ItemType)
            {
                case MenuItemType.Toggle:
                    return $"Toggle: {this.Header} ({this.Action?.Id})";
                case MenuItemType.Separator:
                    return "Separator";
                case MenuItemType.Group:
                    return $"Group: {this.Header} ({this.SubItems?.Count})";
                default:
                    return $"Action: {this.Header} ({this.Action?.Id})";
            }
        }
    }
}
