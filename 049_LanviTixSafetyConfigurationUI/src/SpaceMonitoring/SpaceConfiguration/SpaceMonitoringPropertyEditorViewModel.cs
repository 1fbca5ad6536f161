/*
 * Acts as the MEF-exported property editor for safety spaces. It accepts a space designator, a
 * simulation component of the Cartesian space type, or a block feature that is a Cartesian space.
 * When such an object becomes active, its controller id and space number are read and the overview
 * is pointed at that controller. The previous SpaceDataViewModel is then disposed and a new one is
 * built through the injected factory. Any other active object, or removal of the current
 * controller, disposes and clears the space view model; only the first of these also clears the
 * overview's controller context.
 */
namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Data.SqlClient;
    using System.Runtime.CompilerServices;

    using LanviTix.SafetyConfiguration.Contracts.Enums;
    using LanviTix.SafetyConfiguration.Contracts.Interfaces;
    using LanviTix.SafetyConfiguration.Contracts.SimComponents;
    using LanviTix.SafetyConfiguration.UI.Overview;
    using LanviTix.Utils.LockConditions;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    /// <summary>
    /// Provides view specific logic for the property editor.
    /// </summary>
    /// <seealso cref="IPropertyEditor" />
    [Export(typeof(IPropertyEditor)), Export(typeof(SpaceMonitoringPropertyEditorViewModel))]
    public sealed class SpaceMonitoringPropertyEditorViewModel : IPropertyEditor, INotifyPropertyChanged
    {
        private readonly ISpaceViewModelFactory spaceViewModelFactory;

        /// <summary>
        /// Id of the controller whose space is shown. It is null when nothing is selected, and then
        /// ControllerRemoved ignores every event.
        /// </summary>
        private string controllerId;

        private SpaceDataViewModel spaceDataViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaceMonitoringPropertyEditorViewModel" /> class.
        /// </summary>
        /// <param name="spaceViewModelFactory">The space view model factory.</param>
        /// <param name="overviewViewModel">The overview view model.</param>
        /// <param name="controllerTracker">The controller tracker.</param>
        [ImportingConstructor]
        public SpaceMonitoringPropertyEditorViewModel(
            [Import]
            ISpaceViewModelFactory spaceViewModelFactory,
            [Import]
            IOverviewViewModel overviewViewModel,
            [Import]
            IDeviceControllerTracker controllerTracker)
        {
            this.spaceViewModelFactory = spaceViewModelFactory;
            this.OverviewViewModel = overviewViewModel;
            // Controller removal is watched so the shown space can be dropped when its controller
            // goes away.
            controllerTracker.ControllerRemoved += this.ControllerTracker_ControllerRemoved;
        }

        /// <inheritdoc cref="INotifyPropertyChanged"/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc cref="IPropertyEditor"/>
        public void Initialize()
        {
        }

        /// <inheritdoc cref="IPropertyEditor"/>
        public bool CanHandle(object obj)
        {
            // The three case labels share one body. Any ISafetySpaceDesignator matches, while the
            // other two also need their when check. These tests mirror the ones in
            // SetActiveObjects, so both must change together.
            switch (obj)
            {
                case ISimComponent component when component.IsOfType(SafetySimComponentTypes.SafetyCartesianSpace):
                case IBlockFeature feature when feature.IsCartesianSpace():
                case ISafetySpaceDesignator _:
                    return true;
            }

            return false;
        }

        /// <inheritdoc cref="IPropertyEditor"/>
        public void SortProperties(SortOrder sortOrder)
        {
        }

        /// <inheritdoc cref="IPropertyEditor"/>
        public void SetFilter(string filterText)
        {
        }

        /// <inheritdoc cref="IPropertyEditor"/>
        public void SetActiveObjects(object item, System.Collections.Generic.IList<INamed> items)
        {
            // The designator case comes first, so an object that matches more than one case takes
            // the designator path.
            switch (item)
            {
                case ISafetySpaceDesignator designator:
                    // controllerId must be set before SelectSpace, which passes it to the factory.
                    this.controllerId = designator.ControllerId;
                    this.OverviewViewModel.SetControllerContext(this.controllerId);
                    this.SelectSpace(designator.SpaceNumber);
                    break;
                case ISimComponent component when component.IsOfType(SafetySimComponentTypes.SafetyCartesianSpace):
                    // The component is wrapped so its controller id and space number can be read.
                    var spaceComponent = SafetyCartesianSpaceComponent.Create(component);
                    this.controllerId = spaceComponent.ControllerId;
                    this.OverviewViewModel.SetControllerContext(this.controllerId);
                    this.SelectSpace(spaceComponent.SpaceNumber);
                    break;
                case IBlockFeature feature when feature.IsCartesianSpace():
                    var spaceFeature = SafetyCartesianSpaceBlockFeature.Create(feature);
                    this.controllerId = spaceFeature.ControllerId;
                    this.OverviewViewModel.SetControllerContext(this.controllerId);
                    this.SelectSpace(spaceFeature.SpaceNumber);
                    break;
                default:
                    // Clearing the id means a later ControllerRemoved event has nothing to match,
                    // and the overview's controller context is cleared as well.
                    this.controllerId = null;
                    this.SpaceDataViewModel?.Dispose();
                    this.SpaceDataViewModel = null;
                    this.OverviewViewModel.ClearControllerContext();
                    break;
            }
        }

        /// <inheritdoc cref="IPropertyEditor"/>
        public bool TranslateRotateVisibility { get; set; }

        /// <inheritdoc cref="IPropertyEditor"/>
        public bool DefinesName => true;

        /// <summary>
        /// Gets the overview view model.
        /// </summary>
        /// <value>The overview view model.</value>
        public IOverviewViewModel OverviewViewModel { get; }

        /// <inheritdoc cref="IPropertyEditor"/>
        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        /// <summary>
        /// Gets the space data view model.
        /// </summary>
        /// <value>The space data view model.</value>
        public SpaceDataViewModel SpaceDataViewModel
        {
            get => this.spaceDataViewModel;
            private set
            {
                // Equals(object, object) skips PropertyChanged when the same instance is assigned
                // again, for example when null is assigned while the value is already null.
                if (Equals(value, this.spaceDataViewModel))
                {
                    return;
                }

                this.spaceDataViewModel = value;
                this.NotifyOfPropertyChange();
            }
        }

        private void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            // Only removal of the controller currently shown is handled. Unlike the default case
            // in SetActiveObjects, the overview's controller context is left as it is.
            if (this.controllerId is null || !this.controllerId.Equals(e.ControllerId))
            {
                return;
            }

            this.controllerId = null;
            this.SpaceDataViewModel?.Dispose();
            this.SpaceDataViewModel = null;
        }

        [NotifyPropertyChangedInvocator]
        private void NotifyOfPropertyChange([CallerMemberName]string propertyName = null)
            => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private void SelectSpace(uint selectSpaceNumber)
        {
            // The old view model is disposed first so its option subscriptions are detached. A new
            // one is created even when the same space is selected again.
            this.SpaceDataViewModel?.Dispose();
            this.SpaceDataViewModel = this.spaceViewModelFactory.CreateSpaceViewModel(selectSpaceNumber, this.controllerId);
        }
    }
}
