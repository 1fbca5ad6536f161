using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.ProjectMerge.MergeHelpers;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
using BelneVel.ProjectMerge.Properties;
using BelneVel.ProjectMerge.UI;
using BelneVel.ProjectMerge.Utilities;
using System.ComponentModel;
using System.Windows.Input;

namespace BelneVel.ProjectMerge.UI
{
    /// <summary>
    /// The merge editor control.
    /// </summary>
    public partial class MergeEditor : IDisposable
    {
        #region fields

        private bool isDisposed;
        private MergeEditorViewModel viewModel;
        /// <summary>
        /// NaN means no diff editor height has been recorded yet, so the first show falls back to a
        /// third of the grid height.
        /// </summary>
        private double oldHeightOfDiffEditor = double.NaN;
        #endregion //fields

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public MergeEditor()
        {
            this.InitializeComponent();
        }

        #endregion //constructors

        #region properties

        internal MergeEditorViewModel ViewModel
        {
            get
            {
                return this.viewModel;
            }

            set
            {
                // Unhook the previous model first, or its property changes would keep reaching
                // this control after it is replaced.
                if (this.ViewModel != null)
                {
                    this.ViewModel.PropertyChanged -= this.OnViewModelPropetyChanged;
                }

                this.viewModel = value;
                // Child buttons inherit this DataContext; the click handlers read the model from
                // it rather than from the field.
                this.DataContext = this.viewModel;

                if (this.viewModel != null)
                {
                    this.viewModel.PropertyChanged += this.OnViewModelPropetyChanged;
                }
            }
        }

        #endregion // properties

        #region IDisposable Members

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Not needed")]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Idisposable design pattern implmentation.
        /// </summary>
        /// <param name="disposing">Called from context.</param>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Is ok here.")]
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // Repeated calls do nothing.
                if (isDisposed)
                {
                    return;
                }

                if (disposing)
                {
                    // The template selector is created in the XAML resources, so this control
                    // disposes it.
                    if (this.Resources["DynamicChangeIndicatorTemplateSelector"] is DynamicTemplateSelector mergeTreeNodeChangeIndicatorTemplateSelector)
                    {
                        mergeTreeNodeChangeIndicatorTemplateSelector.Dispose();
                    }
                }
            }
            finally
            {
                // Set in finally so that a throwing selector Dispose is not attempted again.
                this.isDisposed = true;
            }
        }

        #endregion // IDisposable Members

        #region methods

        /// <summary>
        /// Advances the model by one step and shows the panels for the state it returns. A state
        /// with no case leaves the layout as it is.
        /// </summary>
        internal void Next(MergeEditorViewModel model)
        {
            switch (model.DoNext())
            {
                case MergerState.GetDesiredMergeProjects:
                    this.selectMergeProjects.Visibility = Visibility.Visible;
                    break;

                case MergerState.GetProjectsFromControllers:
                    this.selectMergeProjects.Visibility = Visibility.Collapsed;
                    this.prepareControl.Visibility = Visibility.Visible;
                    break;

                case MergerState.GetDesiredUserChanges:
                    this.mergeEditorGrid.Visibility = Visibility.Visible;
                    this.mergeNavigationControls.Visibility = Visibility.Visible;
                    this.filterAndDiffOptionsComboBox.
                        Visibility = Visibility.Visible;
                    this.selectMergeProjects.Visibility = Visibility.Collapsed;
                    this.prepareControl.Visibility = Visibility.Collapsed;
                    // Once changes are on screen, the Cancel button becomes Close.
                    this.buttonMergeCancel.
                        Content = Properties.Resources.Close;
                    break;

                // All users selections are done!
                case MergerState.Done:
                    this.selectMergeProjects.Visibility = Visibility.Collapsed;
                    this.prepareControl.Visibility = Visibility.Collapsed;
                    this.buttonMergeCancel.
                        Content = Properties.Resources.Close;
                    this.buttonMergeNext.
                        Visibility = Visibility.Collapsed;
                    this.mergeEditorGrid.
                        Visibility = Visibility.Visible;
                    this.mergeNavigationControls.
                        Visibility = Visibility.Visible;
                    this.
                        filterAndDiffOptionsComboBox.
                        Visibility = Visibility.Visible;
                    // In Done no further change can be stepped to. Unchecking the box hides the
                    // splitter and diff editor through their visibility bindings.
                    this.nextMergeButton.IsEnabled = false;
                    this.previousMergeButton.IsEnabled = false;
                    this.checkBoxShowDiffEditor.IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// Button "Cancel" clicked event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void OnButtonCancelClick(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.FrameworkElement control = sender as System.Windows.FrameworkElement;

            if (control == null)
            {
                return;
            }

            MergeEditorViewModel viewModel = control.DataContext as MergeEditorViewModel;

            if (viewModel != null)
            {
                viewModel.CancelMerge();
            }
        }

        /// <summary>
        /// Button "Next" clicked event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void OnButtonNextClick(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.FrameworkElement control = sender as System.Windows.FrameworkElement;

            if (control == null)
            {
                return;
            }

            MergeEditorViewModel viewModel = control.DataContext as MergeEditorViewModel;

            if (viewModel == null)
            {
                return;
            }

            this.Next(viewModel);
        }

        /// <summary>
        /// Diff editor's visibility has been changed.
        /// Either resize or hide the editor depending on requested visibility state.
        /// </summary>
        /// <param name="sender">Unused sender.</param>
        /// <param name="e">Unused event args.</param>
        private void OnDetailDiffEditorVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Set height of first grid row in anyway to "*"
            // This ensures that if second grid row height will be somehow
            // changed from "*" to "AUTO" we could still return its original height 
            // by changing its height type back to "*" BUT leaving first row with height
            // of "*" - without having to remember what was initial height of the first row
            this.mergeEditorGrid.RowDefinitions[0].Height = new System.Windows.GridLength(100, System.Windows.GridUnitType.Star);

            // Row 2 holds the diff editor. While hidden it is sized Auto so the 100* tree row
            // takes all the space. Its last pixel height is kept for the next show.
            if (this.detailDiffEditor.IsVisible == false)
            {
                // Diff editor is hidden. Store height of second grid row before changing it to AUTO
                oldHeightOfDiffEditor = this.mergeEditorGrid.RowDefinitions[2].ActualHeight;

                // Set height of second grid row to "AUTO" so we could set TreeList height to its Actual height
                this.mergeEditorGrid.RowDefinitions[2].Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Auto);
            }
            else
            {
                // Diff editor is visible. Check if height of second grid row is NaN - it happens when diff editor is visible for the first time
                this.mergeEditorGrid.RowDefinitions[2].Height = new System.Windows.GridLength(
                    double.IsNaN(oldHeightOfDiffEditor) ? this.mergeEditorGrid.ActualHeight / 3.0 : oldHeightOfDiffEditor
                    , System.Windows.GridUnitType.Pixel);
            }  
        }

        /// <summary>
        /// Tree list selection changed event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void OnTreeListSelectionChanged(
            object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.UpdateDiffEditorContext(this.mergeTreeList.SelectedNode);
        }

        /// <summary>
        /// View model property changed event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void OnViewModelPropetyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MergeEditorViewModel.ReadyMergeManagers))
            {
                // The tree model must be set before focusing and expanding, since Nodes comes from
                // it. Only the top-level nodes are expanded.
                this.mergeTreeList.SetValue(Controls.TreeList.TreeList.ModelProperty, this.ViewModel?.TreeModel);

                if (this.viewModel.EditorFrame != null)
                {
                    this.viewModel.EditorFrame.Activate();
                }

                this.mergeTreeList.FocusNode(0);

                foreach (Controls.TreeList.TreeNode node in this.mergeTreeList.Nodes)
                {
                    node.IsExpanded = true;
                }
            }
            else if (e.PropertyName == nameof(MergeEditorViewModel.HasDiffBuilderOptionsChanges))
            {
                // An options change rebuilds the diff of the current selection, then lets the tree
                // model re-evaluate.
                this.UpdateDiffEditorContext(mergeTreeList.SelectedNode);
                this.ViewModel.TreeModel.OptionsChanged();
            }
        }

        /// <summary>
        /// With no selection, the model's selected node is left unchanged, but the diff editor is
        /// still rebound to the current FileDiffBuilder.
        /// </summary>
        private void UpdateDiffEditorContext(Controls.TreeList.TreeNode selectedNode)
        {
            if (selectedNode != null)
            {
                // Get the merge tree node.
                MergeTreeBaseNode node = selectedNode.Tag as MergeTreeBaseNode;

                // Set the current node
                this.viewModel.SelectedMergeTreeNode = node;

                // Update the editor per demand
                if (this.viewModel.FileDiffBuilder is FileDiffBuilder model)
                {
                    // Only a FileDiffBuilder is refreshed here; other builders are just rebound.
                    model.OnOptionsChanged();
                }
            }

            // Update diff editor context
            this.detailDiffEditor.DataContext = this.viewModel.FileDiffBuilder;

        }

        private void OnTreeListKeyUp(object sender, KeyEventArgs e)
        {
            // Marks the context-menu key as handled so its KeyUp does not travel further up the
            // tree.
            if (e.Key == Key.Apps)
            {
                e.Handled = true;
            }
        }

        #endregion // methods
    }
}
