/*
 * Mirrors one safety space of one controller for the overview list. The constructor reads the
 * space and its stopping data from the application service, copies them into properties and
 * subscribes to five service change events. Each event handler drops events for another controller
 * or space number, and events whose sender is not the expected DTO type; otherwise it copies the
 * new value into the matching property, which notifies only when the value differs. Activation and
 * StopAtBoundaries are writable from the view and reach the service only when its option check
 * passes for the controller. Dispose must be called to detach the handlers from the service.
 */
using System;
using System.Linq.Expressions;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceMonitoringOverview
{
    /// <summary>
    /// Represents the view model for the space monitoring overview.
    /// </summary>
    /// <seealso cref="PropertyChangedBase" />
    /// <seealso cref="System.IDisposable" />
    public sealed class SpaceDataOverviewViewModel
        : PropertyChangedBase,
          IDisposable
    {
        #region Fields

        /// <summary>
        /// Together with SpaceNumber, selects the space this instance follows; every service call
        /// and every event filter uses both.
        /// </summary>
        private readonly string controllerId;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaceDataOverviewViewModel" /> class.
        /// </summary>
        /// <param name="spaceNumber">The space number.</param>
        /// <param name="controllerId">The controller identifier.</param>
        /// <param name="spaceAppService">The space monitoring application service.</param>
        public SpaceDataOverviewViewModel(
            uint spaceNumber,
            string controllerId,
            ISpaceMonitoringAppServiceOptionProxy spaceAppService)
        {
            this.SpaceNumber = spaceNumber;
            this.controllerId = controllerId;
            this.spaceAppService = spaceAppService;

            // Both DTOs are read once here to seed the properties; later values arrive only
            // through the subscribed events.
            ISafetySpaceDto safetySpaceDto = spaceAppService.GetSpaceDto(this.SpaceNumber, controllerId);
            ISafetySpaceStoppingDto safetySpaceStoppingDto = spaceAppService.GetSpaceStoppingDto(
                this.SpaceNumber,
                controllerId);

            // These assignments run the property setters, so each one notifies. The Activation and
            // StopAtBoundaries setters are public, so a value that differs from the field default
            // is checked with EvaluateOption and, when the check passes, written back unchanged to
            // the service.
            this.Name = safetySpaceDto.SpaceName;
            this.Activation = safetySpaceDto.Activation;
            this.IsProtectedSpace = safetySpaceDto.IsProtectedSpace;
            this.RangeType = safetySpaceDto.RangeType;
            this.StopAtBoundaries = safetySpaceStoppingDto.StopAtBoundaries;

            // The service holds these delegates, and through them this instance, until Dispose
            // removes them.
            spaceAppService.SpaceActivationChanged += this.AppService_ActivationChanged;
            spaceAppService.RangeTypeChanged += this.AppService_RangeTypeChanged;
            spaceAppService.StopAtBoundariesChanged += this.AppService_StopAtBoundariesChanged;
            spaceAppService.IsProtectedSpaceChanged += this.AppService_IsProtectedSpaceChanged;
            spaceAppService.NameChanged += this.AppService_NameChanged;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the activation.
        /// </summary>
        /// <value>
        /// The activation.
        /// </value>
        public SpaceActivation Activation
        {
            get => this.activation;

            set
            {
                // Equal values return at once, so an event that repeats the current value does not
                // call the service again.
                if (Equals(value, this.activation))
                {
                    return;
                }

                // The field changes first; when the option check fails it is reset to the value
                // the service keeps, so the view shows the service value.
                this.activation = value;

                // The new value is sent to the service only when the option check passes.
                if (this.spaceAppService.EvaluateOption(this.controllerId))
                {
                    this.spaceAppService.SetSpaceActivation(value, this.SpaceNumber, this.controllerId);
                }
                else
                {
                    // Example: the user picks another activation, the check fails, and the field
                    // takes the activation that the service's DTO reports.
                    this.activation = this.spaceAppService.GetSpaceDto(this.SpaceNumber, this.controllerId).Activation;
                }
                NotifyOfPropertyChange(() => Activation);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is protected space.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is protected space; otherwise, <c>false</c>.
        /// </value>
        public bool IsProtectedSpace
        {
            get => this.isProtectedSpace;

            // Private setter: the value comes only from the service DTO, in the constructor or in
            // AppService_IsProtectedSpaceChanged.
            private set
            {
                if (value == this.isProtectedSpace)
                {
                    return;
                }

                this.isProtectedSpace = value;
                NotifyOfPropertyChange(() => this.IsProtectedSpace);
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get => this.name;

            // Set only from the service DTO, in the constructor and in AppService_NameChanged.
            private set
            {
                if (value.Equals(this.name))
                {
                    return;
                }

                this.name = value;
                NotifyOfPropertyChange(() => this.Name);
            }
        }

        /// <summary>
        /// Gets the range type.
        /// </summary>
        /// <value>
        /// The range type.
        /// </value>
        public SpaceRangeType RangeType
        {
            get => this.rangeType;

            // Set only from the service DTO, in the constructor and in
            // AppService_RangeTypeChanged.
            private set
            {
                if (value == this.rangeType)
                {
                    return;
                }

                this.rangeType = value;
                NotifyOfPropertyChange(() => this.RangeType);
            }
        }

        /// <summary>
        /// Gets the space number.
        /// </summary>
        /// <value>
        /// The space number.
        /// </value>
        public uint SpaceNumber { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [stop at boundaries].
        /// </summary>
        /// <value>
        /// <c>true</c> if [stop at boundaries]; otherwise, <c>false</c>.
        /// </value>
        public bool StopAtBoundaries
        {
            get => this.stopAtBoundaries;

            set
            {
                if (Equals(value, this.stopAtBoundaries))
                {
                    return;
                }

                this.stopAtBoundaries = value;

                // When the option check fails, the service is not called and the field keeps the
                // value just assigned.
                if (this.spaceAppService.EvaluateOption(this.controllerId))
                {
                    this.spaceAppService.SetStopAtBoundaries(value, this.SpaceNumber, this.controllerId);
                }

                NotifyOfPropertyChange(() => this.StopAtBoundaries);
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Publishes the space highlighted.
        /// </summary>
        public void PublishSpaceHighlighted()
        {
            // The event aggregator is resolved from the IoC container on each call. The message
            // carries the space number, the controller id and true, so receivers can match the
            // space by both keys.
            var eventAggregator = IoC.Get<IEventAggregator>();
            eventAggregator.Publish(new SpaceListHighlightMessage(this.SpaceNumber, this.controllerId, true));
        }

        /// <summary>
        /// Publishes the space not hilighted.
        /// </summary>
        public void PublishSpaceNotHighlighted()
        {
            var eventAggregator = IoC.Get<IEventAggregator>();
            // Same message as PublishSpaceHighlighted, but with false, which ends the highlight
            // for this space.
            eventAggregator.Publish(new SpaceListHighlightMessage(this.SpaceNumber, this.controllerId,false));
        }

        #endregion

        #region Implemented Interfaces

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Removes exactly the five handlers added in the constructor; without this the service
            // keeps calling them on a discarded instance.
            this.spaceAppService.SpaceActivationChanged -= this.AppService_ActivationChanged;
            this.spaceAppService.RangeTypeChanged -= this.AppService_RangeTypeChanged;
            this.spaceAppService.StopAtBoundariesChanged -= this.AppService_StopAtBoundariesChanged;
            this.spaceAppService.IsProtectedSpaceChanged -= this.AppService_IsProtectedSpaceChanged;
            this.spaceAppService.NameChanged -= this.AppService_NameChanged;
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// All five handlers check the controller id first, then the space number, then the sender
        /// type. They read the new value from the sender, not from the event arguments, so a sender
        /// that is not the expected DTO is ignored.
        /// </summary>
        private void AppService_ActivationChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            if (e.SpaceNumber != this.SpaceNumber)
            {
                return;
            }

            if (!(sender is ISafetySpaceDto safetySpaceDto))
            {
                return;
            }

            // This runs the public setter. It checks the value from the service with
            // EvaluateOption and sends it back through SetSpaceActivation. If the service then
            // raises the event again with the same value, the equality guard stops the cycle.
            this.Activation = safetySpaceDto.Activation;
        }

        private void AppService_IsProtectedSpaceChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            if (e.SpaceNumber != this.SpaceNumber)
            {
                return;
            }

            if (!(sender is ISafetySpaceDto safetySpaceDto))
            {
                return;
            }

            // The private setter is used here, so no service call is made.
            this.IsProtectedSpace = safetySpaceDto.IsProtectedSpace;
        }

        private void AppService_NameChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            if (e.SpaceNumber != this.SpaceNumber)
            {
                return;
            }

            if (!(sender is ISafetySpaceDto safetySpaceDto))
            {
                return;
            }

            this.Name = safetySpaceDto.SpaceName;
        }

        private void AppService_RangeTypeChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            if (e.SpaceNumber != this.SpaceNumber)
            {
                return;
            }

            if (!(sender is ISafetySpaceDto safetySpaceDto))
            {
                return;
            }

            this.RangeType = safetySpaceDto.RangeType;
        }

        private void AppService_StopAtBoundariesChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            if (e.SpaceNumber != this.SpaceNumber)
            {
                return;
            }

            // This handler expects an ISafetySpaceStoppingDto as sender, because StopAtBoundaries
            // is read from the stopping DTO and not from the space DTO.
            if (!(sender is ISafetySpaceStoppingDto safetySpaceStoppingDto))
            {
                return;
            }

            // This runs the public setter, so the value goes to SetStopAtBoundaries when the
            // option check passes; an unchanged value returns at the guard.
            this.StopAtBoundaries = safetySpaceStoppingDto.StopAtBoundaries;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for Activation. The setter writes it, and so does the read-back from the
        /// service.
        /// </summary>
        private SpaceActivation activation;

        /// <summary>
        /// The is protected space.
        /// </summary>
        private bool isProtectedSpace;

        /// <summary>
        /// The name
        /// </summary>
        private string name;

        /// <summary>
        /// The same instance is used to subscribe, to call and to unsubscribe, so Dispose detaches
        /// exactly the handlers the constructor added.
        /// </summary>
        private readonly ISpaceMonitoringAppServiceOptionProxy spaceAppService;

        /// <summary>
        /// The range type
        /// </summary>
        private SpaceRangeType rangeType;

        /// <summary>
        /// Backing field for StopAtBoundaries; the setter assigns it before the option check.
        /// </summary>
        private bool stopAtBoundaries;

        #endregion
    }
}
