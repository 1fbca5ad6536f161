/*
 * Shows a wait cursor for long UI operations and clears it once the WPF dispatcher becomes idle.
 * SetBusyState sets the static isBusy flag and Mouse.OverrideCursor. It then creates a
 * zero-interval DispatcherTimer at ApplicationIdle priority whose tick resets both.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Command
{
    internal static class UiServices
    {
        /// <summary>
        /// Guards against repeat calls: a second SetBusyState while already busy changes nothing
        /// and creates no second timer.
        /// </summary>
        private static bool isBusy;

        public static void SetBusyState()
        {
            SetBusyState(true);
        }

        private static void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            var dt = sender as DispatcherTimer;
            if (dt != null)
            {
                SetBusyState(false);
                // Stopped after its first tick, since a zero interval would otherwise keep it
                // firing.
                dt.Stop();
            }
        }

        private static void SetBusyState(bool busy)
        {
            if (busy != isBusy)
            {
                isBusy = busy;
                Mouse.OverrideCursor = busy ? Cursors.Wait : null;

                if (isBusy)
                {
                    // Without an application dispatcher no timer is created, so the wait cursor
                    // and isBusy stay set.
                    if (Application.Current?.Dispatcher != null)
                    {
                        new DispatcherTimer(TimeSpan.FromSeconds(0), DispatcherPriority.ApplicationIdle, dispatcherTimer_Tick,
                            Application.Current.Dispatcher);
                    }
                }
            }
        }
    }
}
