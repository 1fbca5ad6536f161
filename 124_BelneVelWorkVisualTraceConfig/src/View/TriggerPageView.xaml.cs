namespace BelneVel.WorkVisual.Trace.Config.View
{
    using System.Windows;
    using System.Windows.Input;

    using BelneVel.WorkVisual.Trace.Config.ViewModel;
    using BelneVel.Common.Controls;
    using BelneVel.Common.ViewModel;
    using BelneVel.Common.Attributes;


    /// <summary>
    /// Interaction logic for TriggerPageView.xaml
    /// </summary>
    [ViewModelTypeAttribute(typeof(TriggerPageViewModel))]
    public partial class TriggerPageView : WPFViewBase
    {
        #region Constructors and Destructors


        /// <summary>
        /// Public constructor
        /// </summary>
        public TriggerPageView()
        {
            this.InitializeComponent();
        }


        #endregion

        /// <summary>
        /// Called when the add button is clicked.
        /// This method adds a trigger from the available triggers to the list of selected triggers.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The events arguments</param>
        void OnBtnAddClicked(object sender, RoutedEventArgs e)
        {
            // Also runs on a double-click in AvailableTriggers. It does nothing without a
            // TriggerPageViewModel or while the command cannot execute.
            TriggerPageViewModel viewModel = this.DataContext as TriggerPageViewModel;
            if (viewModel != null)
            {
                if (viewModel.AddSelectedTriggerCommand.CanExecute(null))
                {
                    viewModel.AddSelectedTriggerCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Called when the remove button is clicked.
        /// This method removes a trigger from the list of selected triggers.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The events arguments</param>
        void OnBtnRemoveClicked(object sender, RoutedEventArgs e)
        {
            // Also runs on a double-click in the chosen-trigger list, with the same guards as
            // adding.
            TriggerPageViewModel viewModel = this.DataContext as TriggerPageViewModel;
            if (viewModel != null)
            {
                if (viewModel.RemoveSelectedTriggerCommand.CanExecute(null))
                {
                    viewModel.RemoveSelectedTriggerCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Plus, numpad plus or Insert adds the selected available trigger. This applies only while
        /// the add command can execute; other keys are ignored.
        /// </summary>
        private void AvailableTriggerKeyDown(object sender, KeyEventArgs e)
        {
            TriggerPageViewModel viewModel = this.DataContext as TriggerPageViewModel;
            if (viewModel != null)
            {
                if (viewModel.AddSelectedTriggerCommand.CanExecute(null))
                {
                    if (e.Key == Key.OemPlus || e.Key == Key.Add || e.Key == Key.Insert)
                    {
                        viewModel.AddSelectedTriggerCommand.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Minus, numpad minus or Delete removes the selected trigger. This applies only while the
        /// remove command can execute; other keys are ignored.
        /// </summary>
        private void TriggersKeyDown(object sender, KeyEventArgs e)
        {
            TriggerPageViewModel viewModel = this.DataContext as TriggerPageViewModel;
            if (viewModel != null)
            {
                if (viewModel.RemoveSelectedTriggerCommand.CanExecute(null))
                {
                    if (e.Key == Key.OemMinus || e.Key == Key.Subtract || e.Key == Key.Delete)
                    {
                        viewModel.RemoveSelectedTriggerCommand.Execute(null);
                    }
                }
            }
        }
    }
}
