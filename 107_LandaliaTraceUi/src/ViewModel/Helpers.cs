/*
 * Shared view-model helpers: queue an action on the WPF dispatcher, convert a palette color to an
 * OxyPlot color, and supply a command whose CanExecute is always false.
 */
using static Landalia.Trace.Core.Model.ChannelVisualization;
using CommunityToolkit.Mvvm.Input;
using OxyPlot;
using System;
using System.Windows;

namespace Landalia.Trace.Ui.ViewModel
{
    internal static class Helpers
    {
        public static string DateTimeFormat => "yyyy-MM-dd HH:mm:ss";

        public static void ProcessOnUiThread(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;

            if (dispatcher != null)
            {
                dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, action);
            }
            else
            {
                // With no current Application there is no dispatcher, so the action runs at once
                // on the calling thread.
                action();
            }
        }

        public static OxyColor Convert(this Color color)
        {
            return OxyColor.FromRgb(color.Red, color.Green, color.Blue);
        }

        public static IRelayCommand EmptyCommand { get; } = new RelayCommand(
            () => { },
            () => false);
    }
}
