using System;
using System.Threading.Tasks;
using System.Windows;

namespace LanviTix.WelcomeWindow.Utils
{
    public static class DialogHelper
    {
        /// <summary>
        /// Shows the window as a dialog via its dispatcher without blocking the caller
        /// </summary>
        /// <param name="window"></param>
        public static void ShowDialogAsync(Window window)
        {
            // The dispatch is queued with BeginInvoke, so ShowDialog runs on the window's thread
            // while this method returns at once.
            Task.Run(() =>
            {
                window.Dispatcher.BeginInvoke(new Action(() =>
                {
                    window.ShowDialog();
                }));
            });
        }
    }
}
