/*
 * Code-behind of the channel page. Its buttons and keys go to the add and remove channel commands
 * of the IUserPageViewModel in DataContext. When the DataContext is null or another type, nothing
 * happens. Unlike the other pages in this folder, these handlers call Execute without asking
 * CanExecute first.
 */
using System.Windows;
using System.Windows.Input;

using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.Common.Controls;
using BelneVel.Common.ViewModel;


namespace BelneVel.WorkVisual.Trace.Config.View
{
    /// <summary>
    /// Interaction logic for ChannelPageView.xaml
    /// </summary>
    public partial class ChannelPageView : WPFViewBase
    {
        public ChannelPageView()
        {
            InitializeComponent();
            // GroupButton exists only once InitializeComponent has built the XAML, so its Tag can
            // be set only after that call.
            GroupButton.Tag = true;
        }

        void OnBtnAddClicked(object sender, RoutedEventArgs e)
        {
            IUserPageViewModel viewModel = DataContext as IUserPageViewModel;
            if (viewModel != null)
            {
                viewModel.AddSelectedChannelCommand.Execute(null);
            }
        }

        void OnBtnRemoveClicked(object sender, RoutedEventArgs e)
        {
            IUserPageViewModel viewModel = DataContext as IUserPageViewModel;
            if (viewModel != null)
            {
                viewModel.RemoveSelectedChannelCommand.Execute(null);
            }
        }

        private void AvailableChannelsKeyDown(object sender, KeyEventArgs e)
        {
            IUserPageViewModel viewModel = DataContext as IUserPageViewModel;
            if (viewModel != null)
            {
                // The main-keyboard plus key, the keypad plus key and Insert all add the selected
                // channel; other keys pass through untouched.
                if (e.Key == Key.OemPlus || e.Key == Key.Add || e.Key == Key.Insert)
                {
                    viewModel.AddSelectedChannelCommand.Execute(null);
                }
            }
        }

        private void ChannelsKeyDown(object sender, KeyEventArgs e)
        {
            IUserPageViewModel viewModel = DataContext as IUserPageViewModel;
            if (viewModel != null)
            {
                // The main-keyboard minus key, the keypad minus key and Delete remove the selected
                // channel; other keys are ignored.
                if (e.Key == Key.OemMinus || e.Key == Key.Subtract || e.Key == Key.Delete)
                {
                    viewModel.RemoveSelectedChannelCommand.Execute(null);
                }
            }
        }
    }
}
