using System.ComponentModel;
using Caliburn.Micro;
using LanviTix.StoppingDistance.ActionProperties;
using LanviTix.StoppingDistance.Service;

namespace LanviTix.StoppingDistance.ViewModels
{
    /// <summary>
    ///     stop type section shows two options with radio buttons
    /// </summary>
    public class StopTypeViewModel : Screen
    {
        /// <summary>
        /// Raises a change notice for IsStopTypeControlled whenever the shared stop type value
        /// changes; it is held in a field so RemoveHandlers can detach the same delegate instance
        /// that AppendHandlers attached.
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateIsStopTypeControlled;

        /// <summary>
        /// Held in a field for the same reason as the controlled handler, so the exact instance can
        /// be removed again.
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateIsStopTypeUncontrolled;

        /// <summary>
        ///     service class to set and get parameters from LanviTix.StoppingDistance.ColliderStoppingDistanceSvcCommand
        /// </summary>
        private readonly IStoppingDistanceService _service;

        /// <summary>
        ///     Initializes a new instance of the StopTypeViewModel class
        /// </summary>
        /// <param name="service">
        ///     LanviTix.StoppingDistance.ColliderStoppingDistanceSvcCommand service that type inherit
        /// </param>
        public StopTypeViewModel(IStoppingDistanceService service)
        {
            this._service = service;
            // Both handlers listen to the one StopType property, so any change to it refreshes
            // both radio buttons together.
            _delegateIsStopTypeControlled = (__, _) => NotifyOfPropertyChange(nameof(IsStopTypeControlled));
            _delegateIsStopTypeUncontrolled = (__, _) => NotifyOfPropertyChange(nameof(IsStopTypeUncontrolled));
        }

        /// <summary>
        ///     Gets or sets a value indicating whether
        ///     a given stop type is controlled
        /// </summary>
        public bool IsStopTypeControlled
        {
            get
            {
                // When no stop type is stored yet, RampStop is read as the default, which makes
                // the uncontrolled option the one shown as checked.
                int value = this._service.ServiceProperties.GetValue(
                        StoppingDistanceProperties.StopType,
                        StoppingDistanceService.RampStop);
                // Controlled means the stored value equals DriveRampStop; any other value, the
                // default included, reads as false.
                if (value == StoppingDistanceService.DriveRampStop)
                {
                    return true;
                }

                return false;
            }

            set
            {
                // Clearing the flag stores nothing, because the radio group only ever moves away
                // from an option by setting the other one true.
                if (value)
                {
                    this._service.ServiceProperties.SetValue(
                            StoppingDistanceProperties.StopType,
                            StoppingDistanceService.DriveRampStop);
                    // Keeps the pair mutually exclusive; this setter only notifies and stores
                    // nothing when given false, so it cannot loop back here.
                    IsStopTypeUncontrolled = false;
                }

                NotifyOfPropertyChange(() => IsStopTypeControlled);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether
        ///     a given stop type is uncontrolled
        /// </summary>
        public bool IsStopTypeUncontrolled
        {
            get
            {
                int value = this._service.ServiceProperties.GetValue(
                        StoppingDistanceProperties.StopType,
                        StoppingDistanceService.RampStop);
                // Uncontrolled is true only for RampStop, so a stored value that is neither
                // constant leaves both options unchecked.
                if (value == StoppingDistanceService.RampStop)
                {
                    return true;
                }

                return false;
            }

            set
            {
                if (value)
                {
                    this._service.ServiceProperties.SetValue(
                            StoppingDistanceProperties.StopType,
                            StoppingDistanceService.RampStop);
                    // Mirrors the controlled setter so that selecting one option clears the other.
                    IsStopTypeControlled = false;
                }

                NotifyOfPropertyChange(() => IsStopTypeUncontrolled);
            }
        }

        /// <summary>
        ///     Gets controlled stop type label
        /// </summary>
        public string StopTypeControlled
        {
            get
            {
                return Properties.Resources.StopTypeControlled;
            }
        }

        /// <summary>
        ///     Gets controlled stop type tooltip
        /// </summary>
        public string StopTypeControlledTooltip
        {
            get
            {
                return Properties.Resources.StopTypeControlledTooltip;
            }
        }

        /// <summary>
        ///     Gets Stop type heading
        /// </summary>
        public string StopTypeHeading
        {
            get
            {
                return Properties.Resources.StopTypeHeading;
            }
        }

        /// <summary>
        ///     Gets uncontrolled stop type label
        /// </summary>
        public string StopTypeUncontrolled
        {
            get
            {
                return Properties.Resources.StopTypeUncontrolled;
            }
        }

        /// <summary>
        ///     Gets uncontrolled stop type tooltip
        /// </summary>
        public string StopTypeUncontrolledTooltip
        {
            get
            {
                return Properties.Resources.StopTypeUncontrolledTooltip;
            }
        }

        /// <summary>
        ///     Append handlers for property changed event handler
        /// </summary>
        public void AppendHandlers()
        {
            this._service.ServiceProperties.GetProperty(
                        StoppingDistanceProperties.StopType)
            .PropertyChanged += _delegateIsStopTypeControlled;

            this._service.ServiceProperties.GetProperty(
                        StoppingDistanceProperties.StopType)
            .PropertyChanged += _delegateIsStopTypeUncontrolled;
        }

        /// <summary>
        ///     Remove Handlers for property changed event
        /// </summary>
        public void RemoveHandlers()
        {
            this._service.ServiceProperties.GetProperty(
                        StoppingDistanceProperties.StopType)
            .PropertyChanged -= _delegateIsStopTypeControlled;

            this._service.ServiceProperties.GetProperty(
                        StoppingDistanceProperties.StopType)
            .PropertyChanged -= _delegateIsStopTypeUncontrolled;
        }
    }
}
