/*
 * Code-behind for a bulb control that owns the context menu actionsMenu and places it against
 * itself. A property descriptor watches the menu's IsOpen and raises PropertyChanged for IsOpen on
 * every change. After the menu opens, the first item gets keyboard focus; after it closes, the
 * close time is recorded. A mouse-up on the header opens the menu unless it closed within the last
 * 300 ms.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace LanviTix.Programming.Editor.Ui.ContextActions
{
    internal partial class SimContextActionsBulbControl : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts at DateTime.MinValue, so the first header click always passes the 300 ms check.
        /// </summary>
        private DateTime lastCloseTime;

        public SimContextActionsBulbControl()
        {
            InitializeComponent();

            var dp = DependencyPropertyDescriptor.FromProperty(ContextMenu.IsOpenProperty, typeof(ContextMenu));
            dp.AddValueChanged(actionsMenu, OnActionsMenuIsOpenChanged);

            actionsMenu.PlacementTarget = this;
        }

        public bool IsOpen => actionsMenu != null && actionsMenu.IsOpen;

        public void OpenActions()
        {
            var menu = actionsMenu;
            if (menu != null && !menu.IsOpen)
                menu.IsOpen = true;
        }

        public void CloseActions()
        {
            var menu = actionsMenu;
            if (menu != null && menu.IsOpen)
                menu.IsOpen = false;
        }

        private void OnActionsMenuIsOpenChanged(object sender, EventArgs e)
        {
            if (IsOpen)
            {
                // Deferred so the item containers can be generated first; if index 0 still has no
                // container, SetFirstActionFocused simply returns.
                Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(SetFirstActionFocused));
            }
            else
            {
                lastCloseTime = DateTime.Now;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsOpen)));
        }

        private void SetFirstActionFocused()
        {
            var menu = actionsMenu;
            if (menu == null || menu.Items.Count == 0)
                return;

            var firstMenuItem = menu.ItemContainerGenerator.ContainerFromIndex(0) as MenuItem;
            if (firstMenuItem == null)
                return;

            Keyboard.Focus(firstMenuItem);
        }

        private void OnHeaderMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsOpen)
            {
                // A mouse-up 120 ms after the menu closed is ignored, while one 400 ms after it
                // opens the menu.
                if (DateTime.Now.Subtract(lastCloseTime) > TimeSpan.FromMilliseconds(300))
                    OpenActions();
            }
        }
    }
}
