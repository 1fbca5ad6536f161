/*
 * Shows or hides two grid columns depending on which safety options the view model reports as
 * installed. The constructor keeps references to both columns from the XAML-defined GridView so
 * they can be detached and re-attached later. Each DataContext change moves the PropertyChanged
 * subscription to the new model and re-evaluates the columns at once. After that, only changes to
 * four option properties trigger another evaluation.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    [ExcludeFromAutomaticTest]
    public partial class AxisMonitoringPage : UserControl
    {
        /// <summary>
        /// The GridView of editGrid, whose Columns collection is edited directly to show or hide
        /// columns.
        /// </summary>
        private readonly GridView view;
        private readonly GridViewColumn axisToleranceColumn;
        private readonly GridViewColumn reducedVelocityColumn;
        private INotifyPropertyChanged propertyChangedModel;

        public AxisMonitoringPage()
        {
            InitializeComponent();
            DataContextChanged += PageDataContextChanged;

            view = (GridView)editGrid.View;
            // Captured by index while all columns are still present, so the markup must keep these
            // two columns at positions 4 and 5; the references stay usable while the columns are
            // detached.
            axisToleranceColumn = view.Columns[4];
            reducedVelocityColumn = view.Columns[5];
        }

        /// <summary>
        /// Unsubscribing first stops a replaced model from still refreshing this page.
        /// </summary>
        private void PageDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // unregister from previous model
            if (propertyChangedModel != null)
            {
                propertyChangedModel.PropertyChanged -= ViewModelPropertyChanged;
            }

            // register at new model
            propertyChangedModel = DataContext as INotifyPropertyChanged;
            if (propertyChangedModel != null)
            {
                propertyChangedModel.PropertyChanged += ViewModelPropertyChanged;
                // Refreshes immediately because the new model's options may differ from what the
                // grid currently shows.
                RefreshColumVisibility();
            }
        }

        /// <summary>
        /// Property names not in this list are ignored.
        /// </summary>
        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SafeOperationOption":
                case "SafeRangeMonitoringOption":
                case "SafeSingleBrakeOption":
                case "SafeVelocityMonitoringOption":
                    RefreshColumVisibility();
                    break;
            }
        }

        /// <summary>
        /// Does nothing if the DataContext does not implement ISafetyConfigBaseVM, even when it
        /// raises PropertyChanged.
        /// </summary>
        private void RefreshColumVisibility()
        {
            // get model
            var model = DataContext as ISafetyConfigBaseVM;
            if (model == null)
            {
                return;
            }

            // get existing state
            var axisToleranceColumnGiven = view.Columns.Contains(axisToleranceColumn);

            // decide new state
            var axisToleranceColumnNeeded = !model.SafeSingleBrakeInstalled && !model.SafeOperationInstalled;

            // switch existing state
            if (axisToleranceColumnNeeded && !axisToleranceColumnGiven)
            {
                // The tolerance column is needed only when neither single brake nor safe operation
                // is installed, e.g. SafeSingleBrakeInstalled true hides it whatever the other
                // flag is. Add appends, so a re-added column appears after the columns still
                // present rather than at its original index.
                view.Columns.Add(axisToleranceColumn);
            }
            else if (!axisToleranceColumnNeeded && axisToleranceColumnGiven)
            {
                view.Columns.Remove(axisToleranceColumn);
            }

            // get existing state
            var reducedVelocityColumnGiven = view.Columns.Contains(reducedVelocityColumn);

            // decide new state
            var reducedVelocityColumnNeeded = model.SafeOperationInstalled || model.SafeVelocityMonitoringInstalled;

            // switch existing state
            if (reducedVelocityColumnNeeded && !reducedVelocityColumnGiven)
            {
                // Needed when safe operation or velocity monitoring is installed; the membership
                // checks mean a column is never added twice or removed while absent.
                view.Columns.Add(reducedVelocityColumn);
            }
            else if (!reducedVelocityColumnNeeded && reducedVelocityColumnGiven)
            {
                view.Columns.Remove(reducedVelocityColumn);
            }
        }
    }
}
