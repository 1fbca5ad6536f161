/*
 * Backs three visibility switches: deviation path, swept volume and stop sphere. Their values live
 * in the service's property store, not in fields, and read as false when unset. The view model
 * learns of changes made elsewhere only through handlers it attaches to each store property.
 * AppendHandlers and RemoveHandlers should be called in pairs, so that bindings are refreshed
 * while the view is shown and no handlers stay subscribed afterwards.
 */
using Caliburn.Micro;
using System.ComponentModel;
using LanviTix.StoppingDistance.ActionProperties;
using LanviTix.StoppingDistance.Service;

namespace LanviTix.StoppingDistance.ViewModels
{
    public class ActivateCalculationViewModel : Screen
    {
        private readonly IStoppingDistanceService _service;

        /// <summary>
        /// The handlers are kept in fields so that RemoveHandlers can detach the exact delegate
        /// instances AppendHandlers added; a newly created lambda would not match and would leave
        /// the original subscribed.
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateDeviationPathIsVisible;
        private readonly PropertyChangedEventHandler _delegateSweptVolumeIsVisible;
        private readonly PropertyChangedEventHandler _delegateStopSphereIsVisible;

        public ActivateCalculationViewModel(IStoppingDistanceService service)
        {
            _service = service;

            // Each handler ignores its arguments and raises the notification for the matching
            // property, so the binding reads the value again from the store.
            _delegateDeviationPathIsVisible =
                (e, i) => { this.NotifyOfPropertyChange(nameof(DeviationPathIsVisible)); };
            _delegateSweptVolumeIsVisible =
                (e, i) => { this.NotifyOfPropertyChange(nameof(SweptVolumeIsVisible)); };
            _delegateStopSphereIsVisible =
                (e, i) => { this.NotifyOfPropertyChange(nameof(StopSphereIsVisible)); };
        }

        public bool DeviationPathIsVisible
        {
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.DeviationPathIsVisible, false);
            // No notification is raised here. The view hears of the change only through the store
            // property's PropertyChanged handler attached in AppendHandlers.
            set => _service.ServiceProperties.SetValue(StoppingDistanceProperties.DeviationPathIsVisible, value);
        }

        /// <summary>
        /// Label texts are read from the localized resources on each access.
        /// </summary>
        public string DeviationPathVisible => Properties.Resources.DeviationPathVisible;

        public bool StopSphereIsVisible
        {
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.StopSphereIsVisible, false);
            set => _service.ServiceProperties.SetValue(StoppingDistanceProperties.StopSphereIsVisible, value);
        }

        public string SweptVolSafetyVisible => Properties.Resources.SweptVolSafetyVisible;

        public bool SweptVolumeIsVisible
        {
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.SweptVolumeIsVisible, false);
            set => _service.ServiceProperties.SetValue(StoppingDistanceProperties.SweptVolumeIsVisible, value);
        }

        public string SweptVolVisible => Properties.Resources.SweptVolVisible;

        /// <summary>
        /// Calling this twice without RemoveHandlers in between subscribes each handler twice, so
        /// each change raises two notifications.
        /// </summary>
        public void AppendHandlers()
        {
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.DeviationPathIsVisible)
                .PropertyChanged += _delegateDeviationPathIsVisible;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.SweptVolumeIsVisible)
                .PropertyChanged += _delegateSweptVolumeIsVisible;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.StopSphereIsVisible)
                .PropertyChanged += _delegateStopSphereIsVisible;
        }

        /// <summary>
        /// Unsubscribes the same stored delegates. It is harmless for a handler that was never
        /// attached.
        /// </summary>
        public void RemoveHandlers()
        {
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.DeviationPathIsVisible)
                .PropertyChanged -= _delegateDeviationPathIsVisible;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.SweptVolumeIsVisible)
                .PropertyChanged -= _delegateSweptVolumeIsVisible;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.StopSphereIsVisible)
                .PropertyChanged -= _delegateStopSphereIsVisible;
        }
    }
}
