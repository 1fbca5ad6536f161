/*
 * Shows the ramp stop group and brake ramp gradient columns only while braking before restricted
 * areas is activated. The constructor keeps references to both columns so they can be detached and
 * re-attached. The page subscribes to the PropertyChanged event of the model's
 * BrakeBeforeRestrictedAreasData object rather than the model itself. It toggles both columns
 * together whenever IsActivated changes.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    [ExcludeFromAutomaticTest]
    public partial class BrakingBeforeRestrictedAreasPage : UserControl
    {
        private readonly GridView view;
        private readonly GridViewColumn rampStopGroupColumn;
        private readonly GridViewColumn brakeRampGradientColumn;
        /// <summary>
        /// Kept so the handler can be removed from the same model's data object when the
        /// DataContext changes.
        /// </summary>
        private SafetyConfigBaseVMBase viewModel;

        public BrakingBeforeRestrictedAreasPage()
        {
            InitializeComponent();
            DataContextChanged += PageDataContextChanged;

            view = (GridView)editGrid.View;
            // Taken by index at construction, so the markup must keep these columns at positions 1
            // and 2.
            rampStopGroupColumn = view.Columns[1];
            brakeRampGradientColumn = view.Columns[2];
        }

        private void PageDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // unregister from previous model
            if (viewModel != null)
            {
                viewModel.BrakeBeforeRestrictedAreasData.PropertyChanged -= ViewModelPropertyChanged;
            }

            // register at new model
            viewModel = DataContext as SafetyConfigBaseVMBase;
            if (viewModel != null)
            {
                viewModel.BrakeBeforeRestrictedAreasData.PropertyChanged += ViewModelPropertyChanged;
                RefreshColumVisibility();
            }
        }

        /// <summary>
        /// Relies on viewModel being non-null; it is reached only after the null check in
        /// PageDataContextChanged or from a handler attached to a live model.
        /// </summary>
        private void RefreshColumVisibility()
        {
            // The ramp stop column alone stands for both columns, because the two are always added
            // and removed as a pair.
            var oldView = view.Columns.Contains(rampStopGroupColumn);
            if (viewModel.BrakeBeforeRestrictedAreasData.IsActivated)
            {
                // add element by element
                if (!oldView)
                {
                    // Add appends, so the pair reappears at the end of the grid in this order.
                    view.Columns.Add(rampStopGroupColumn);
                    view.Columns.Add(brakeRampGradientColumn);
                }
            }
            else
            {
                // remove element by element
                if (oldView)
                {
                    view.Columns.Remove(rampStopGroupColumn);
                    view.Columns.Remove(brakeRampGradientColumn);
                }
            }
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes of the data object leave the columns as they are.
            if (e.PropertyName == "IsActivated")
            {
                RefreshColumVisibility();
            }
        }
    }
}
