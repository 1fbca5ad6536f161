using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalysis.View
{
    /// <summary>
    /// The status bar indicator of the project analysis with the list of its notifications.
    /// </summary>
    public partial class AnalyzerControl : UserControl
    {
        private readonly AnalyzerViewModel viewModel;

        public AnalyzerControl(AnalyzerViewModel viewModel)
        {
            this.viewModel = viewModel;
            this.InitializeComponent();
            this.DataContext = viewModel;
            viewModel.PropertyChanged += this.OnViewModelPropertyChanged;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs start and finish on worker threads.
            if (e.PropertyName == nameof(AnalyzerViewModel.IsBusy))
            {
                this.Dispatcher.BeginInvoke(new System.Action(() => this.BusyRing.Visibility = this.viewModel.IsBusy ? Visibility.Visible : Visibility.Hidden));
            }
        }

        private void OnSolutionClick(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            var item = ItemsControl.ContainerFromElement(this.ResultList, button) as FrameworkElement;
            if (item?.DataContext is AnalyzerResult owner && button.DataContext is Solution solution)
            {
                this.viewModel.Apply(owner, solution);
            }
        }
    }
}
