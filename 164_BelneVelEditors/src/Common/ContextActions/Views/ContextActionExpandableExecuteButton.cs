/*
 * Button placed inside a context menu item that runs the item's context action when clicked, or
 * when Return is pressed in the hosting menu item while the button is highlighted. Whenever its
 * visual parent changes, it finds the nearest MenuItem above it, moves its key, focus and
 * highlight listeners to that item, and recomputes a read-only IsHighlighted property for
 * templates to bind to. A button instance runs its action at most once: it closes the menu first
 * and then dispatches the action's command.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace BelneVel.Editors.Common.ContextActions.Views
{
    /// <summary>
    /// Represents a button that executes an context action and 
    /// can be styled by certain binded properties.
    /// </summary>
    internal class ContextActionExpandableExecuteButton
        : Button
    {
        /// <summary>
        /// The property is registered read-only, so only this class can set it, through the key.
        /// Templates and triggers read IsHighlightedProperty.
        /// </summary>
        private static readonly DependencyPropertyKey IsHighlightedPropertyKey = DependencyProperty
            .RegisterReadOnly(
                "IsHighlighted",
                typeof(bool),
                typeof(ContextActionExpandableExecuteButton),
                new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsHighlightedProperty = IsHighlightedPropertyKey.DependencyProperty;

        /// <summary>
        /// MenuItem.IsHighlighted has no change event of its own, so this descriptor is used to
        /// subscribe to its value changes.
        /// </summary>
        private readonly DependencyPropertyDescriptor pdMenuItemIsHighlighted;
        private MenuItem menuItem;
        private bool executed;

        public ContextActionExpandableExecuteButton()
        {
            this.pdMenuItemIsHighlighted = DependencyPropertyDescriptor.FromProperty(
                MenuItem.IsHighlightedProperty, typeof(MenuItem));
        }

        public bool IsHighlighted
        {
            get { return (bool)this.GetValue(IsHighlightedProperty); }
            private set { this.SetValue(IsHighlightedPropertyKey, value); }
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // Listeners are removed from the previous menu item before new ones are attached, so a
            // moved or detached button no longer reacts to the item it left.
            if (this.menuItem != null)
            {
                this.menuItem.PreviewKeyDown -= this.OnMenuItemPreviewKeyDown;
                this.menuItem.IsKeyboardFocusedChanged -= this.OnMenuItemIsKeyboardFocusedChanged;
                this.pdMenuItemIsHighlighted.RemoveValueChanged(this.menuItem, this.OnMenuItemIsHighlightedChanged);
            }

            this.menuItem = this.GetMenuItem();

            if (this.menuItem != null)
            {
                this.menuItem.PreviewKeyDown += this.OnMenuItemPreviewKeyDown;
                this.menuItem.IsKeyboardFocusedChanged += this.OnMenuItemIsKeyboardFocusedChanged;
                this.pdMenuItemIsHighlighted.AddValueChanged(this.menuItem, this.OnMenuItemIsHighlightedChanged);
            }

            // The state is recomputed after rewiring, because the new item may already be
            // highlighted or may be null.
            this.SetIsHighlighted();
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            this.SetIsHighlighted();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this.SetIsHighlighted();
        }

        protected override void OnClick()
        {
            // The flag is never reset. A second click, or a Return after a click, does nothing for
            // this button instance.
            if (this.executed)
            {
                return;
            }
            this.executed = true;
            this.ClosePopupAndExecute();
        }

        /// <summary>
        /// Follows item-container relations upward from the menu item and returns the first
        /// ContextMenu found, or null.
        /// </summary>
        private static ContextMenu FindLogicalParentContextMenu(MenuItem item)
        {
            for (var parent = item as ItemsControl; parent != null; parent = ItemsControl.ItemsControlFromItemContainer(parent))
            {
                var contextMenu = parent as ContextMenu;

                if (contextMenu != null)
                {
                    return contextMenu;
                }
            }

            return null;
        }

        private void OnMenuItemPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return is handled only while the button is highlighted, and the event is marked
            // handled so the menu item does not process the key as well.
            if (this.IsHighlighted
                && e.Key == Key.Return)
            {
                if (this.executed)
                {
                    return;
                }

                this.executed = true;
                this.ClosePopupAndExecute();
                e.Handled = true;
            }
        }

        private void OnMenuItemIsHighlightedChanged(object sender, EventArgs e)
        {
            this.SetIsHighlighted();
        }

        private void OnMenuItemIsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.SetIsHighlighted();
        }

        private void SetIsHighlighted()
        {
            this.IsHighlighted = this.GetIsHighlighted();
        }

        /// <summary>
        /// Highlighting needs the menu item to be highlighted and, in addition, either keyboard
        /// focus on the item or the mouse over this button. For example, an item highlighted by the
        /// mouse over another part of it, without keyboard focus, gives false.
        /// </summary>
        private bool GetIsHighlighted()
        {
            if (this.menuItem == null)
            {
                return false;
            }

            if (!this.menuItem.IsHighlighted)
            {
                return false;
            }

            if (this.menuItem.IsKeyboardFocused || this.IsMouseOver)
            {
                return true;
            }

            return false;
        }

        private void ClosePopupAndExecute()
        {
            var contextMenu = this.GetContextMenu();

            if (contextMenu != null)
            {
                // The menu is closed before the action is queued, so the action runs with the menu
                // already closing.
                contextMenu.IsOpen = false;
            }

            // The DataContext must be a ContextActionViewModel, otherwise this cast throws. A null
            // ActionCommand is skipped by the null-conditional call.
            var action = (ContextActionViewModel)this.DataContext;

            // Dispatched, ansonsten stürzt Visual Studio ab, wenn die Aktion zu schnell ausgeführt wird (Bug).
            this.Dispatcher.BeginInvoke(
                DispatcherPriority.Render,
                new Action(() => action.ActionCommand?.Execute(null)));
        }

        /// <summary>
        /// For each visual ancestor, the ancestor is checked first as a ContextMenu and, when it is
        /// a MenuItem, as the start of a logical search.
        /// </summary>
        private ContextMenu GetContextMenu()
        {
            for (var parent = (DependencyObject)this; parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                var contextMenu = parent as ContextMenu;

                if (contextMenu != null)
                {
                    return contextMenu;
                }

                // Falls der Button in unterschiedliche Kontextmenü-Einträge aufgeteilt wird,
                // gibt es ein visuelles übergeordnetes Kontextmenü, das erstmal nicht mit schließt.
                // Dafür können wir noch nach einem logischen übergeordnetem Kontextmenü suchen.
                var item = parent as MenuItem;

                if (item != null)
                {
                    contextMenu = FindLogicalParentContextMenu(item);

                    if (contextMenu != null)
                    {
                        return contextMenu;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the nearest MenuItem ancestor in the visual tree, or null when the button is not
        /// inside a menu item.
        /// </summary>
        private MenuItem GetMenuItem()
        {
            for (var parent = (DependencyObject)this; parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                var item = parent as MenuItem;

                if (item != null)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
