namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceMonitoringOverview
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Data.SqlClient;
    using Caliburn.Micro;
    using global::LanviTix.SafetyConfiguration.Contracts.Interfaces;
    using global::LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
    using global::LanviTix.SafetyConfiguration.UI.Overview;
    using global::LanviTix.Utils.LockConditions;
    using global::TelveVo.Create3D;
    using global::TelveVo.UX.Shared;

    /// <summary>
    /// This class represents the properties editor for a designator of a space monitoring function.<br/>
    /// </summary>
    [Export(typeof(IPropertyEditor))]
    public sealed class SpaceMonitoringOverviewPropertyEditorViewModel: PropertyChangedBase, IPropertyEditor
    {
        private readonly ISpaceMonitoringAppServiceOptionProxy appService;

        private readonly ISpaceViewModelFactory spaceViewModelFactory;

        private SpaceMonitoringOverviewAxisTabViewModel axisTab;

        private string controllerId;

        private SpaceMonitoringOverviewOverviewTabViewModel overviewTab;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaceMonitoringOverviewPropertyEditorViewModel"/> class and sets all used properties.
        /// </summary>
        /// <param name="overviewViewModel">Reference to the overview.</param>
        /// <param name="controllerTracker">Reference to the <see cref="IDeviceControllerTracker"/>, responsible
        /// for tracking the device controllers.</param>
        /// <param name="appService">The application service.</param>
        /// <param name="spaceViewModelFactory">The spaceviewmodel factory.</param>
        [ImportingConstructor]
        public SpaceMonitoringOverviewPropertyEditorViewModel(
            [Import] IOverviewViewModel overviewViewModel,
            [Import] ISpaceMonitoringAppServiceOptionProxy appService,
            [Import] ISpaceViewModelFactory spaceViewModelFactory,
            [Import] IDeviceControllerTracker controllerTracker)
        {
            OverviewViewModel = overviewViewModel;
            this.appService = appService;
            this.spaceViewModelFactory = spaceViewModelFactory;
            // The handler stays subscribed for the lifetime of this exported instance, because
            // nothing here ever unsubscribes it.
            controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;
        }

        public bool TranslateRotateVisibility
        {
            get;
            set;
        }

        public bool DefinesName => true;

        /// <summary>
        /// Gets the ViewModel for the axis tab of the properties editor.
        /// </summary>
        public SpaceMonitoringOverviewAxisTabViewModel AxisTab
        {
            get => axisTab;
            private set
            {
                axisTab = value;
                NotifyOfPropertyChange(() => AxisTab);
            }
        }

        /// <summary>
        /// Gets the view model for the overview tab of the properties editor.
        /// </summary>
        public SpaceMonitoringOverviewOverviewTabViewModel OverviewTab
        {
            get => overviewTab;
            private set
            {
                overviewTab = value;
                NotifyOfPropertyChange(() => OverviewTab);
            }
        }

        public IOverviewViewModel OverviewViewModel { get; }

        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        public void Initialize()
        { }

        /// <summary>
        /// Determines whether this instance can handle the specified object.<br/>
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>A boolean value indicating whether this instance can handle the specified object.</returns>
        public bool CanHandle(object obj) => obj is ISafetySpaceMonitoringDesignator;

        public void SortProperties(SortOrder sortOrder)
        { }

        public void SetFilter(string filterText)
        { }

        /// <summary>
        /// Sets the active objects.<br/>
        /// </summary>
        /// <param name="item">The object.</param>
        /// <param name="items">A list of objects.</param>
        public void SetActiveObjects(object item, IList<INamed> items)
        {
            if (item is ISafetySpaceMonitoringDesignator designator)                
            {
                // The controller id is stored before the tabs are rebuilt so that a later
                // ControllerRemoved event for this controller can be matched against it.
                controllerId = designator.ControllerId;
                OverviewViewModel.SetControllerContext(controllerId);
                // The previous tabs are disposed before new ones replace them. Otherwise the old
                // tabs would keep living alongside the new ones, and a disposed axis tab view
                // model is what detaches its kinematic handler.
                OverviewTab?.Dispose();
                AxisTab?.Dispose();

                OverviewTab = new SpaceMonitoringOverviewOverviewTabViewModel(appService, spaceViewModelFactory, controllerId);
                AxisTab = new SpaceMonitoringOverviewAxisTabViewModel(controllerId);
            }
            else
            {
                // Any selection that is not a space monitoring designator empties the editor, and
                // then the overview's controller context is cleared as well.
                CleanUp();
                OverviewViewModel.ClearControllerContext();
            }
        }

        /// <summary>
        /// Cleans up this instance by nulling the references.
        /// </summary>
        private void CleanUp()
        {
            // The id is cleared first, so a second removal event for the same controller returns
            // early instead of disposing the tabs again.
            controllerId = null;
            OverviewTab?.Dispose();
            // Setting the tabs to null raises property change notifications, and these let bound
            // views drop the disposed view models.
            OverviewTab = null;
            AxisTab?.Dispose();
            AxisTab = null;
        }

        private void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            // Removals of other controllers, or any removal while nothing is selected, leave the
            // editor as it is. The null check comes first because controllerId is null after
            // CleanUp.
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Only the tabs and the id are reset here. The overview's controller context is left
            // untouched, unlike the non-designator branch of SetActiveObjects.
            CleanUp();
        }
    }
}
