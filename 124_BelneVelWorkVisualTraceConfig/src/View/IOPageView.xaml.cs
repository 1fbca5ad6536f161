/*
 * Code-behind of the I/O page. It maps the add and remove buttons, and plus-like or minus-like
 * keys, onto the add and remove channel commands of its view model. Each handler asks CanExecute
 * before Execute, so a disabled command is skipped silently. DataContext is cast directly to
 * IOPageViewModel, so it must hold that type whenever a handler runs; otherwise the cast or the
 * member access throws.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BelneVel.Common.Controls;
using BelneVel.Common.ViewModel;
using BelneVel.WorkVisual.Trace.Config.ViewModel;

namespace BelneVel.WorkVisual.Trace.Config.View
{
    /// <summary>
    /// Interaction logic for IOPageView.xaml
    /// </summary>
    public partial class IOPageView : WPFViewBase
    {
        public IOPageView()
        {
            InitializeComponent();
            // The Tag is set after InitializeComponent, because GroupButton is created by it.
            GroupButton.Tag = true;
        }

        void OnBtnAddClicked(object sender, RoutedEventArgs e)
        {
            if (((IOPageViewModel)DataContext).AddChannelCommand.CanExecute(null))
            {
                ((IOPageViewModel)DataContext).AddChannelCommand.Execute(null);
            }
        }

        void OnBtnRemoveClicked(object sender, RoutedEventArgs e)
        {
            if (((IOPageViewModel)DataContext).RemoveChannelCommand.CanExecute(null))
            {
                ((IOPageViewModel)DataContext).RemoveChannelCommand.Execute(null);
            }
        }

        void AvailableIOChannelKeyPressed(object sender, KeyEventArgs e)
        {
            // The key is checked first, so other keys never reach the view model at all.
            if (e.Key == Key.OemPlus || e.Key == Key.Add || e.Key == Key.Insert)
            {
                if (((IOPageViewModel)DataContext).AddChannelCommand.CanExecute(null))
                {
                    ((IOPageViewModel)DataContext).AddChannelCommand.Execute(null);
                }
            }
        }

        void IOChannelKeyPressed(object sender, KeyEventArgs e)
        {
            // Minus, keypad minus and Delete remove a channel, and only when the command allows
            // it.
            if (e.Key == Key.OemMinus || e.Key == Key.Subtract || e.Key == Key.Delete)
            {
                if (((IOPageViewModel)DataContext).RemoveChannelCommand.CanExecute(null))
                {
                    ((IOPageViewModel)DataContext).RemoveChannelCommand.Execute(null);
                }
            }
        }
    }
}
