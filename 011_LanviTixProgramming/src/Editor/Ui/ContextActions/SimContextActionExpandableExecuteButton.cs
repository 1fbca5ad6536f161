/*
 * A WPF button hosted inside a context-menu item that runs the item's ContextActionViewModel
 * command, either on click or on Return while it counts as highlighted. Each time it gets a new
 * visual parent, it finds the nearest enclosing MenuItem and moves its key, keyboard-focus and
 * highlight listeners onto it. It then recomputes its own read-only IsHighlighted from that item's
 * highlight plus keyboard focus or mouse-over. Running the command closes the enclosing context
 * menu and queues the command on the dispatcher, and the executed flag limits each button instance
 * to one run.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.ContextActions.Views;


namespace LanviTix.Programming.Editor.Ui.ContextActions
{


    internal class SimContextActionExpandableExecuteButton : Button
    {
        /// <summary>
        /// Registered read-only, so only this class can write it, through the private setter and
        /// this key, while styles and triggers read IsHighlightedProperty.
        /// </summary>
        private static readonly DependencyPropertyKey IsHighlightedPropertyKey = DependencyProperty.RegisterReadOnly("IsHighlighted", typeof(bool), typeof(SimContextActionExpandableExecuteButton), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsHighlightedProperty = IsHighlightedPropertyKey.DependencyProperty;
        /// <summary>
        /// Created once per button and used to attach and detach change listeners for
        /// MenuItem.IsHighlighted on whichever menu item currently hosts the button.
        /// </summary>
        private readonly DependencyPropertyDescriptor pdMenuItemIsHighlighted;
        private MenuItem menuItem;
        /// <summary>
        /// Set before executing and never reset, so a click followed by Return, or a double click,
        /// runs the command at most once per button instance.
        /// </summary>
        private bool executed;

        public SimContextActionExpandableExecuteButton()
        {
            pdMenuItemIsHighlighted = DependencyPropertyDescriptor.FromProperty(MenuItem.IsHighlightedProperty, typeof(MenuItem));
        }

        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            private set { SetValue(IsHighlightedPropertyKey, value); }
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // Detaching from the previous menu item first keeps a reparented button from reacting
            // to the old item's keys and highlight.
            if (menuItem != null)
            {
                menuItem.PreviewKeyDown -= OnMenuItemPreviewKeyDown;
                menuItem.IsKeyboardFocusedChanged -= OnMenuItemIsKeyboardFocusedChanged;
                pdMenuItemIsHighlighted.RemoveValueChanged(menuItem, OnMenuItemIsHighlightedChanged);
            }

            menuItem = GetMenuItem();

            if (menuItem != null)
            {
                menuItem.PreviewKeyDown += OnMenuItemPreviewKeyDown;
                menuItem.IsKeyboardFocusedChanged += OnMenuItemIsKeyboardFocusedChanged;
                pdMenuItemIsHighlighted.AddValueChanged(menuItem, OnMenuItemIsHighlightedChanged);
            }

            // Recomputed right away because the new host may already be highlighted, or there may
            // be no host at all, which yields false.
            SetIsHighlighted();
        }

        /// <summary>
        /// Mouse-over is one input to GetIsHighlighted, so entering and leaving both recompute the
        /// flag.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            SetIsHighlighted();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            SetIsHighlighted();
        }

        protected override void OnClick()
        {
            if (executed)
                return;

            executed = true;
            ClosePopupAndExecute();
        }

        /// <summary>
        /// Climbs item-container ownership starting at the item itself and returns the first
        /// ContextMenu found, or null when the chain ends without one.
        /// </summary>
        private static ContextMenu FindLogicalParentContextMenu(MenuItem item)
        {
            for (ItemsControl parent = item; parent != null; parent = ItemsControl.ItemsControlFromItemContainer(parent))
            {
                ContextMenu menu = parent as ContextMenu;
                if (menu != null)
                    return menu;
            }
            return null;
        }

        private void OnMenuItemPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return only executes when this button counts as highlighted, and marking the key
            // handled stops the menu item from also processing it.
            if (IsHighlighted && e.Key == Key.Return)
            {
                if (executed)
                    return;

                executed = true;
                ClosePopupAndExecute();
                e.Handled = true;
            }
        }

        private void OnMenuItemIsHighlightedChanged(object sender, EventArgs e)
        {
            SetIsHighlighted();
        }

        private void OnMenuItemIsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetIsHighlighted();
        }

        private void SetIsHighlighted()
        {
            IsHighlighted = GetIsHighlighted();
        }

        /// <summary>
        /// True only when the host item is highlighted and either the item has keyboard focus or
        /// the mouse is over this button; a highlighted item with the mouse elsewhere and no focus
        /// gives false.
        /// </summary>
        private bool GetIsHighlighted()
        {
            if (menuItem == null)
                return false;

            if (!menuItem.IsHighlighted)
                return false;

            if (menuItem.IsKeyboardFocused || IsMouseOver)
                return true;

            return false;
        }

        private void ClosePopupAndExecute()
        {
            // The menu is closed synchronously, while the command is queued at Render priority so
            // it runs after this input handler has returned.
            ContextMenu menu = GetContextMenu();
            if (menu != null)
                menu.IsOpen = false;

            // DataContext must be a ContextActionViewModel for the cast to succeed; a null
            // ActionCommand makes the queued call do nothing.
            ContextActionViewModel action = (ContextActionViewModel)DataContext;
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => { action.ActionCommand?.Execute(null); }));
        }

        private ContextMenu GetContextMenu()
        {
            // When in a popup menu, walk up popup menu visual tree to find the topmost parent context menu.
            // Cannot simply walk up the logical tree as it may enter another popup menu.
            for (DependencyObject d = this; d != null; d = VisualTreeHelper.GetParent(d))
            {
                ContextMenu menu = d as ContextMenu;
                if (menu != null)
                    return menu;

                // For a MenuItem, the item-container chain can reach the owning ContextMenu even
                // where the visual walk stops at a popup's root.
                MenuItem menuItem = d as MenuItem;
                if (menuItem != null)
                {
                    menu = FindLogicalParentContextMenu(menuItem);
                    if (menu != null)
                        return menu;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the nearest MenuItem among the visual ancestors, starting with the button
        /// itself, or null if none exists.
        /// </summary>
        private MenuItem GetMenuItem()
        {
            for (DependencyObject d = this; d != null; d = VisualTreeHelper.GetParent(d))
            {
                MenuItem menuItem = d as MenuItem;
                if (menuItem != null)
                    return menuItem;
            }

            return null;
        }

    }


}
