/*
 * Keeps the overview tab's list of active spaces for one controller in step with the application
 * service. The constructor asks the factory for one SpaceDataOverviewViewModel per active space
 * DTO, and the activation handler adds or removes entries as spaces are switched on or off. A
 * child removed from the list is disposed, and so is every child at Dispose, so each one detaches
 * from the service. The pick command starts a pick action; when the picked node's component
 * carries safety space data, that data is applied to the controller.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using LanviTix.SafetyConfiguration.Contracts.Modeling;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.Utils.Commands;
using LanviTix.Utils.LockConditions;
using System.Windows.Input;
using LanviTix.SafetyConfiguration.Contracts.Enums;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceMonitoringOverview
{
    /// <summary>
    /// Class SpaceMonitoringOverviewOverviewTabViewModel.
    /// Implements the <see cref="PropertyChangedBase" />
    /// Implements the <see cref="System.IDisposable" />
    /// </summary>
    /// <seealso cref="PropertyChangedBase" />
    /// <seealso cref="System.IDisposable" />
    public sealed class SpaceMonitoringOverviewOverviewTabViewModel : PropertyChangedBase, IDisposable
    {
        #region Fields

        private readonly ISpaceMonitoringAppServiceOptionProxy appService;

        private readonly string controllerId;

        private readonly ISpaceViewModelFactory spaceViewModelFactory;

        /// <summary>
        /// Created on first access to PickButtonClick and reused after that.
        /// </summary>
        private RelayCommand pickButtonClick;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="SpaceMonitoringOverviewOverviewTabViewModel" /> class.
        /// </summary>
        /// <param name="appService">The application service.</param>
        /// <param name="spaceViewModelFactory">The space view model factory.</param>
        /// <param name="controllerId">The controller identifier.</param>
        public SpaceMonitoringOverviewOverviewTabViewModel(
            ISpaceMonitoringAppServiceOptionProxy appService,
            ISpaceViewModelFactory spaceViewModelFactory,
            string controllerId)
        {
            this.appService = appService;
            this.spaceViewModelFactory = spaceViewModelFactory;
            this.controllerId = controllerId;

            // Select is lazy: the factory runs once per DTO when the ObservableCollection copies
            // the sequence on the next line.
            var spaceViewModels = appService.GetActiveSpaceDtos(controllerId).Select(
                spaceDto => spaceViewModelFactory.CreateSpaceViewModelForOverview(spaceDto.SpaceNumber, controllerId));

            this.ActiveSpaces = new ObservableCollection<SpaceDataOverviewViewModel>(spaceViewModels);

            // Only activation changes are watched here; each child follows the other properties of
            // its own space.
            this.appService.SpaceActivationChanged += this.AppService_SpaceActivationChanged;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the active spaces.
        /// </summary>
        /// <value>
        /// The active spaces.
        /// </value>
        public ObservableCollection<SpaceDataOverviewViewModel> ActiveSpaces { get; }

        /// <summary>
        /// Gets the command triggerd when the pickbutton is clicked.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public ICommand PickButtonClick =>
            this.pickButtonClick ?? (this.pickButtonClick = new RelayCommand(this.ExecutePickAction, true));

        /// <summary>
        /// Gets the simulation lock condition.
        /// </summary>
        /// <value>
        /// The simulation lock condition.
        /// </value>
        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        #endregion

        #region Implemented Interfaces

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The handler is detached first, so it no longer changes the list while the children
            // are disposed and cleared.
            this.appService.SpaceActivationChanged -= this.AppService_SpaceActivationChanged;
            foreach (var activeSpace in this.ActiveSpaces)
            {
                activeSpace.Dispose();
            }

            this.ActiveSpaces.Clear();
        }

        #endregion

        #endregion

        #region Methods

        private void AppService_SpaceActivationChanged(object sender, SpaceEventArgs e)
        {
            // A null controllerId makes every event return here; events for other controllers are
            // skipped too.
            if (this.controllerId == null
                || !e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            if (!(sender is ISafetySpaceDto spaceDto))
            {
                return;
            }

            // SingleOrDefault expects at most one child per space number and throws
            // InvalidOperationException on a duplicate.
            var spaceViewModel = this.ActiveSpaces.SingleOrDefault(vm => vm.SpaceNumber == spaceDto.SpaceNumber);

            // Any activation other than Off counts as active. A listed space switched Off is
            // removed from the list, so the view stops showing it, and is then disposed to detach
            // its handlers.
            if (spaceViewModel != null && spaceDto.Activation == SpaceActivation.Off)
            {
                this.ActiveSpaces.Remove(spaceViewModel);
                spaceViewModel.Dispose();
                return;
            }

            // An unlisted space switched to a non-Off activation gets a new child from the
            // factory. A listed space that stays active and an unlisted space that is Off change
            // nothing.
            if (spaceViewModel == null && spaceDto.Activation != SpaceActivation.Off)
            {
                this.ActiveSpaces.Add(
                    this.spaceViewModelFactory.CreateSpaceViewModelForOverview(spaceDto.SpaceNumber, this.controllerId));
            }
        }

        private void ExecutePickAction(object obj)
        {
            var pickAction = new PickAction
                                 {
                                     HighlightResult = true,
                                     AbortOnSelection = true
                                 };

            // StartAction takes a completion callback and a filter. The filter accepts only node
            // selections whose component contains safety space data.
            pickAction.StartAction(
                (o, args) =>
                    {
                        // A cancelled pick, or a result the action does not match, ends with a
                        // warning in the message service and no change.
                        if (args.WasCancelled || !pickAction.MatchResult(pickAction.PickResult))
                        {
                            IoC.Get<IMessageService>().AppendMessage(
                                Properties.Resources.NoSafetyToolTemplatePicked,
                                MessageLevel.Warning);

                            return;
                        }
                        // A picked object that is not an ISimNode returns without a message.
                        if (!(pickAction.PickResult.PickedObject is ISimNode simNode))
                        {
                            return;
                        }
                        // The space data of the node's component is wrapped and applied to this
                        // tab's controller.
                        var container = simNode.Component.WrapSpaceContainer();

                        container.ApplyTo(this.controllerId);
                    },
                result => result.ObjectType == SelectionTypes.Node
                          && result.PickedObject is ISimNode simNode
                          && simNode.Component.ContainsSafetySpaceData());
        }

        #endregion
    }
}
