/*
 * Code-behind for the main editor view, tied to its view model type through an attribute. Whenever
 * the data context changes, it moves its solution-saving subscription from the old view model's
 * solution to the new one's. When a save starts, it calls SetFocus on the view.
 */
using System.Windows;
using BelneVel.Common.Attributes;
using BelneVel.Common.ViewModel;
using BelneVel.MadaConfig.ViewModel;
using ViewModelBase = BelneVel.Common.ViewModel.ViewModelBase;

namespace BelneVel.MadaConfig.View
{
    /// <summary>
    /// Interaktionslogik für MadaEditorWorkVisualView.xaml
    /// </summary>
    [ViewModelType(typeof(VMMadaEditorWorkVisual))]
    public partial class MadaEditorWorkVisualView : WPFViewBase
    {
        /// <summary>
        /// Holds the view model whose solution currently carries the saving handler, so that
        /// handler can be detached when the data context changes.
        /// </summary>
        VMMadaEditorWorkVisual viewModel;

        public MadaEditorWorkVisualView()
        {
            InitializeComponent();
            this.DataContextChanged += MadaEditorWorkVisualView_DataContextChanged;
        }

        void MadaEditorWorkVisualView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (viewModel != null)
            {
                // Detaching first means at most one saving subscription exists, even after
                // repeated data context changes.
                viewModel.ObjectStore.Solution.SolutionSaving -= Solution_SolutionSaving;
            }

            // A data context that is not the expected view model type leaves no subscription in
            // place.
            viewModel = ConnectedViewModel as VMMadaEditorWorkVisual;
            if (viewModel != null)
            {
                viewModel.ObjectStore.Solution.SolutionSaving += Solution_SolutionSaving;
            }
        }

        void Solution_SolutionSaving(object sender, Syritia.ObjectStore.Model.SolutionCancelEventArgs e)
        {
            SetFocus();
        }
    }
}
