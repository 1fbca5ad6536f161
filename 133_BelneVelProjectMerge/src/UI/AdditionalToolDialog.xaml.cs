/*
 * Hosts a merge editor in a dialog and moves it to its next step when its view model reports that
 * merging may proceed. The view model is stored on the embedded mergeEditor control, not in a
 * field of the dialog. The constructor subscribes to the view model's ReadyForMerge event, whose
 * handler passes DoNext to TheApplication.Synchronize so that the editor's Next runs through that
 * call.
 */
using BelneVel.AFApplicationCore;
using BelneVel.Controls.DialogBase;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.ProjectMerge.Utilities;
using System;
using System.ComponentModel;

namespace BelneVel.ProjectMerge.UI
{
    /// <summary>
    /// Interaktionslogik für AdditionalToolDialog.xaml
    /// </summary>
    public partial class AdditionalToolDialog : DialogBase
    {
        internal AdditionalToolDialog(MergeEditorViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;

            // Inform dialog if merge (second step) is now allowed 
            viewModel.ReadyForMerge += OnViewModelReadyForMerge;
        }
        /// <summary>
        /// Passes straight through to the embedded mergeEditor, so the dialog keeps no copy of the
        /// view model.
        /// </summary>
        internal MergeEditorViewModel ViewModel
        {
            get
            {
                return mergeEditor.ViewModel;
            }
            set
            {
                mergeEditor.ViewModel = value;
            }
        }

        /// <summary>
        /// Expects the dialog's Content to be the MergeEditor; any other content makes the cast
        /// throw.
        /// </summary>
        internal void DoNext()
        {
            ((MergeEditor)Content).Next(ViewModel);
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var flowModel = sender as MergeEditorViewModel;
            if (e.PropertyName == "CanContinue" && flowModel != null && flowModel.CanContinue)
            {
                TheApplication.Synchronize(DoNext);
            }
        }
        private void OnViewModelReadyForMerge(object sender, EventArgs eventArgs)
        {
            TheApplication.Synchronize(DoNext);
        }

    }
}
