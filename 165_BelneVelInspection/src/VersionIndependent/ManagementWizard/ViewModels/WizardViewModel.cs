/*
 * Holds state shared by the wizard's view models: the hosting wizard, the plan and function
 * adapter collections, the plans folder and the load command. The plan adapters are also exposed
 * through a sorted collection view, so bindings to it see plans ordered by name while the
 * underlying collection keeps insertion order.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Common.ViewModel;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.Inspection.VersionIndependent.WizardCommon.Views;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels
{
    public class WizardViewModel : PropertyChangedNotifier, IWizardViewModel
    {
        // Sort Order of the Collection
        private readonly SortDescription inspectionPlanAdapterSortDescription
            = new SortDescription("InspectionPlan.Name", ListSortDirection.Ascending);

            public WizardViewModel(
            [NotNull] IContentSwitchingWizard wizard,
            [NotNull] ICommand loadInspectionPlansCommand)
        {
            if (wizard == null)
            {
                throw new ArgumentNullException(nameof(wizard));
            }

            if (loadInspectionPlansCommand == null)
            {
                throw new ArgumentNullException(nameof(loadInspectionPlansCommand));
            }

            Wizard = wizard;
            // The collections are created once here, and their properties have private setters, so
            // other code can add and remove items but cannot replace the collections.
            InspectionPlanAdapters = new ObservableCollection<InspectionPlanAdapter>();
            InspectionFunctionAdapters = new ObservableCollection<InspectionFunctionAdapter>();

            this.LoadInspectionPlansCommand = loadInspectionPlansCommand;

            // Create a default collection view with sorting for the InspectionPlanAdapters Property
            InspectionPlanAdaptersCollection = CollectionViewSource.GetDefaultView(InspectionPlanAdapters);
            // GetDefaultView returns the view WPF uses for direct bindings to this collection, so
            // the ascending sort by the nested path InspectionPlan.Name applies there as well; the
            // view stays tied to this collection instance.
            InspectionPlanAdaptersCollection.SortDescriptions.Add(this.inspectionPlanAdapterSortDescription);
        }

        #region Properties

        /// <inheritdoc/>
        public ObservableCollection<InspectionPlanAdapter> InspectionPlanAdapters { get; private set; }

        /// <inheritdoc/>
        public ObservableCollection<InspectionFunctionAdapter> InspectionFunctionAdapters { get; private set; }

        /// <inheritdoc/>
        public IContentSwitchingWizard Wizard { get; private set; }

        /// <inheritdoc/>
        public ICommand LoadInspectionPlansCommand { get; private set; }

        /// <inheritdoc />
        public string InspectionPlansFolder { get; set; }

        /// <inheritdoc />
        public ICollectionView InspectionPlanAdaptersCollection { get; set; }

        #endregion Properties
    }
}
