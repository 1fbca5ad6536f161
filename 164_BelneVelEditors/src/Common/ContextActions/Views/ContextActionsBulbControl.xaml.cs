/*
 * Control showing a bulb whose context menu lists the available actions. The menu is opened and
 * closed from outside through OpenActions and CloseActions, or by a mouse-up on the header.
 * Because the menu's IsOpen is watched through a property descriptor, every open or close,
 * whatever its source, raises PropertyChanged for IsOpen. Opening also moves keyboard focus to the
 * first entry, and closing records the close time. That time keeps a header click that arrives as
 * the menu closes from reopening it at once.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BelneVel.Editors.Common.ContextActions.Views
{
    /// <summary>
    /// Zeigt die Kontextmenü-Aktionen in einer zusammengeklappten Glühbirne an.
    /// </summary>
    public partial class ContextActionsBulbControl
        : UserControl,
          INotifyPropertyChanged
    {
        private DateTime lastCloseTime;

        public ContextActionsBulbControl()
        {
            this.InitializeComponent();
            // Verwende DependencyPropertyDescriptor, da das Kontextmenü von außen gesteuert wird
            // und nicht per Control sichtbar ist.
            var property = DependencyPropertyDescriptor.FromProperty(
                ContextMenu.IsOpenProperty, typeof(ContextMenu));
            property.AddValueChanged(this.actionsMenu, this.OnActionsMenuIsOpenChanged);
            // The bulb control itself serves as the menu's placement target, so the menu opens at
            // the bulb.
            this.actionsMenu.PlacementTarget = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsOpen
        {
            get
            {
                return this.actionsMenu != null
                       && this.actionsMenu.IsOpen;
            }
        }

        /// <summary>
        /// Öffnet das Kontextmenü.
        /// </summary>
        public void OpenActions()
        {
            var menu = this.actionsMenu;

            if (menu != null
                && !menu.IsOpen)
            {
                menu.IsOpen = true;
            }
        }

        /// <summary>
        /// Schließt das Kontextmenü.
        /// </summary>
        public void CloseActions()
        {
            var menu = this.actionsMenu;

            if (menu != null
                && menu.IsOpen)
            {
                menu.IsOpen = false;
            }
        }

        private void OnActionsMenuIsOpenChanged(object sender, EventArgs e)
        {
            if (this.IsOpen)
            {
                // Focus is set later, at Render priority, because when IsOpen turns true the item
                // containers may not be generated yet.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(this.SetFirstActionFocused));
            }
            else
            {
                // The close time is recorded only on the change to closed, and OnHeaderMouseUp
                // compares against it.
                this.lastCloseTime = DateTime.Now;
            }

            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsOpen"));
        }

        private void SetFirstActionFocused()
        {
            var menu = this.actionsMenu;

            if (menu == null
                || menu.Items.Count == 0)
            {
                return;
            }

            // If the first container is not yet generated or is not a MenuItem, focus is left
            // unchanged.
            var firstItem = menu.ItemContainerGenerator.ContainerFromIndex(0) as MenuItem;

            if (firstItem == null)
            {
                return;
            }

            Keyboard.Focus(firstItem);
        }

        private void OnHeaderMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A mouse-up while the menu is open does nothing, and closing is left to the menu
            // itself.
            if (this.IsOpen)
            {
                return;
            }

            // Verhindere ein erneutes Öffnen des Kontextmenüs, wenn der Linke Mause-Klick entsteht beim Schließen.
            if (DateTime.Now.Subtract(this.lastCloseTime) > TimeSpan.FromMilliseconds(300))
            {
                // For example, after a close at time t, a mouse-up at t + 200 ms is ignored, while
                // one at t + 400 ms opens the menu.
                this.OpenActions();
            }
        }
    }
}
