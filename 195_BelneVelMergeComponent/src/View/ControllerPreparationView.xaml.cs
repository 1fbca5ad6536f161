/*
 * Code-behind for the controller list shown during the controller preparation step. It tints the
 * list with the application theme brush when one exists and lets a double-click on the already
 * selected controller advance the merge workflow.
 */
using JetBrains.Annotations;
using BelneVel.Merge.Workflow;
using BelneVel.MergeComponent.ViewModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.MergeComponent.View
{
    /// <summary>
    /// Interaction logic for ControllerPreparationView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ControllerPreparationView : UserControl

    {
        private readonly IMergeWorkflow workflow;

        /// <summary>
        /// The workflow may be null; then double-clicks do nothing.
        /// </summary>
        public ControllerPreparationView([CanBeNull] IMergeWorkflow workflow)
        {
            this.workflow = workflow;
            InitializeComponent();

            // Without a running Application or a ThemeBgBrush resource, the list keeps its XAML
            // background.
            if (Application.Current?.TryFindResource("ThemeBgBrush") is System.Windows.Media.Brush bgBrush)
            {
                listBox.Background = bgBrush;
            }
        }

        /// <summary>
        /// Returns null when the sender is not a ListBoxItem or its item is not a
        /// ControllerViewModel.
        /// </summary>
        private ControllerViewModel GetSenderController(object sender)
        {
            return ((sender as ListBoxItem)?.DataContext) as ControllerViewModel;
        }

        private async void OnControllerDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            if (workflow == null)
            {
                return;
            }

            var controllerPreparationStep = DataContext as ControllerPreparationStep;
            if (controllerPreparationStep == null || !Equals(controllerPreparationStep.SelectedController, GetSenderController(sender)))
            {
                // don't go into next step because only double clicking but not selecting should move the workflow
                return;
            }

            // The workflow decides whether moving on is allowed. The handler is async void, so it
            // awaits the move inside the event.
            if (workflow.CanMoveNext())
            {
                await workflow.MoveNextAsync();
            }
        }
    }
}
