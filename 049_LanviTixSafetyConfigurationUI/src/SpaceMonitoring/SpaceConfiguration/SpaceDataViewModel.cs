/*
 * Holds the editing state for one space on one controller, split into up to three child view
 * models: common, Cartesian and axis. Each child exists only while its safety option is enabled
 * for that controller. The constructor checks each option once and subscribes to
 * SafetyOptionsChanged on all three proxies. The handlers then create or dispose the Cartesian and
 * axis children as their options toggle, and the whole instance is torn down when the space option
 * is switched off. Each child setter raises PropertyChanged so bound views swap their content, and
 * the owner must call Dispose to detach from the proxies.
 */
namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
    using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
    using TelveVo.Create3D;

    /// <summary>
    /// Represents the data view model for a safety space.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public sealed class SpaceDataViewModel : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// The proxies are kept so the handlers can re-evaluate options and Dispose can
        /// unsubscribe.
        /// </summary>
        private readonly ISpaceMonitoringCartesianAppServiceOptionProxy cartesianSpaceAppService;
        private readonly IRangeMonitoringAppServiceOptionProxy rangeAppService;
        private readonly ISpaceMonitoringAppServiceOptionProxy spaceAppService;

        private AxisSpaceDataViewModel axisSpaceDataViewModel;
        private CartesianSpaceDataViewModel cartesianSpaceDataViewModel;
        private CommonSpaceDataViewModel commonSpaceDataViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaceDataViewModel"/> class.
        /// </summary>
        /// <param name="spaceNumber">The space number.</param>
        /// <param name="controllerId">The controller identifier.</param>
        /// <param name="spaceAppService">The space application service.</param>
        /// <param name="cartesianSpaceAppService">The cartesian space application service.</param>
        /// <param name="rangeAppService">The range application service.</param>
        /// <param name="messageBoxService">The messagebox service.</param>
        public SpaceDataViewModel(
            uint spaceNumber,
            string controllerId,
            ISpaceMonitoringAppServiceOptionProxy spaceAppService,
            ISpaceMonitoringCartesianAppServiceOptionProxy cartesianSpaceAppService,
            IRangeMonitoringAppServiceOptionProxy rangeAppService,
            IMessageBoxService messageBoxService)
        {
            this.SpaceNumber = spaceNumber;
            this.ControllerId = controllerId;
            this.spaceAppService = spaceAppService;
            this.cartesianSpaceAppService = cartesianSpaceAppService;
            this.rangeAppService = rangeAppService;

            // Wraps the supplied message box service; only the common child receives it.
            var messageBox = new CommonSpaceDataMessageBox(messageBoxService);

            // A child is created only if its option is enabled for this controller at construction
            // time. Otherwise its property stays null, and bound views must cope with that.
            if (spaceAppService.EvaluateOption(controllerId))
            {
                // The common child receives both the space proxy and the Cartesian proxy, whereas
                // the Cartesian child gets only its own.
                this.CommonSpaceDataViewModel =
                    new CommonSpaceDataViewModel(spaceNumber, controllerId, spaceAppService, cartesianSpaceAppService, messageBox);
            }

            if (cartesianSpaceAppService.EvaluateOption(controllerId))
            {
                this.CartesianSpaceDataViewModel = new CartesianSpaceDataViewModel(spaceNumber, controllerId, cartesianSpaceAppService);
            }

            if (rangeAppService.EvaluateOption(controllerId))
            {
                this.AxisSpaceDataViewModel = new AxisSpaceDataViewModel(spaceNumber, controllerId);
            }

            // These subscriptions keep this instance reachable from the proxies until Dispose
            // removes them.
            cartesianSpaceAppService.SafetyOptionsChanged += this.CartesianSpaceAppService_SafetyOptionsChanged;
            rangeAppService.SafetyOptionsChanged += this.RangeAppService_SafetyOptionsChanged;
            spaceAppService.SafetyOptionsChanged += this.SpaceAppService_SafetyOptionsChanged;
        }

        /// <inheritdoc cref="INotifyPropertyChanged"/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the axis space data view model.
        /// </summary>
        /// <value>The axis space data view model.</value>
        public AxisSpaceDataViewModel AxisSpaceDataViewModel
        {
            get => this.axisSpaceDataViewModel;
            // This setter is used by the constructor, the handlers and Dispose. Every assignment,
            // including null, raises PropertyChanged under this property's name via
            // CallerMemberName.
            private set
            {
                this.axisSpaceDataViewModel = value;
                this.NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Gets the cartesian space data view model.
        /// </summary>
        /// <value>The cartesian space data view model.</value>
        public CartesianSpaceDataViewModel CartesianSpaceDataViewModel
        {
            get => this.cartesianSpaceDataViewModel;
            private set
            {
                this.cartesianSpaceDataViewModel = value;
                this.NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Gets the common space data view model.
        /// </summary>
        /// <value>The common space data view model.</value>
        public CommonSpaceDataViewModel CommonSpaceDataViewModel
        {
            get => this.commonSpaceDataViewModel;
            private set
            {
                this.commonSpaceDataViewModel = value;
                this.NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Gets the controller identifier.
        /// </summary>
        /// <value>The controller identifier.</value>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the space number.
        /// </summary>
        /// <value>The space number.</value>
        public uint SpaceNumber { get; }

        /// <inheritdoc cref="IDisposable"/>
        public void Dispose()
        {
            // Handlers are detached first, so no option change can recreate a child while the
            // children are being torn down.
            this.cartesianSpaceAppService.SafetyOptionsChanged -= this.CartesianSpaceAppService_SafetyOptionsChanged;
            this.rangeAppService.SafetyOptionsChanged -= this.RangeAppService_SafetyOptionsChanged;
            this.spaceAppService.SafetyOptionsChanged -= this.SpaceAppService_SafetyOptionsChanged;

            // The null-conditional calls are needed because any child may never have been created,
            // or may already have been removed by a handler.
            this.AxisSpaceDataViewModel?.Dispose();
            this.CartesianSpaceDataViewModel?.Dispose();
            this.CommonSpaceDataViewModel?.Dispose();

            // Clearing after disposal raises PropertyChanged with null, so bound views drop the
            // disposed children. A second Dispose call removes handlers that are no longer
            // attached, which does nothing, and finds every child already null.
            this.AxisSpaceDataViewModel = null;
            this.CartesianSpaceDataViewModel = null;
            this.CommonSpaceDataViewModel = null;
        }

        private void CartesianSpaceAppService_SafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Options are reported per controller, so events for other controllers are ignored.
            // e.ControllerId must not be null, because Equals is called on it.
            if (!e.ControllerId.Equals(this.ControllerId))
            {
                return;
            }

            if (this.cartesianSpaceAppService.EvaluateOption(this.ControllerId))
            {
                // If the option is enabled while a child already exists, that child is kept, so
                // repeated enable events neither replace it nor lose its state.
                if (this.CartesianSpaceDataViewModel is null)
                {
                    this.CartesianSpaceDataViewModel = new CartesianSpaceDataViewModel(this.SpaceNumber, this.ControllerId, this.cartesianSpaceAppService);
                }
            }
            else
            {
                // Disabling disposes and clears the child. If it was already null, the only effect
                // is a PropertyChanged carrying null.
                this.CartesianSpaceDataViewModel?.Dispose();
                this.CartesianSpaceDataViewModel = null;
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example
        /// "AxisSpaceDataViewModel" when called from that setter.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        private void NotifyOfPropertyChange([CallerMemberName]string propertyName = null)
            => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private void RangeAppService_SafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (!e.ControllerId.Equals(this.ControllerId))
            {
                return;
            }

            // The axis child follows the same toggle rule as the Cartesian child: create when
            // enabled and missing, dispose and clear when disabled.
            if (this.rangeAppService.EvaluateOption(this.ControllerId))
            {
                if (this.AxisSpaceDataViewModel is null)
                {
                    this.AxisSpaceDataViewModel = new AxisSpaceDataViewModel(this.SpaceNumber, this.ControllerId);
                }
            }
            else
            {
                this.AxisSpaceDataViewModel?.Dispose();
                this.AxisSpaceDataViewModel = null;
            }
        }

        private void SpaceAppService_SafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (!e.ControllerId.Equals(this.ControllerId))
            {
                return;
            }

            // Turning the space option off tears down the whole instance, including all three
            // subscriptions. Turning it back on has no effect here, because no handler is attached
            // any more.
            if (!this.spaceAppService.EvaluateOption(this.ControllerId))
            {
                this.Dispose();
            }
        }
    }
}
