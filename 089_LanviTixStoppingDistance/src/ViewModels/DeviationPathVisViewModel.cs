/*
 * Backs the deviation path settings: a visibility flag and three whisker distances (green, yellow
 * and red), all read from and written to the service's property store. Only the three distances
 * are watched for outside changes. AppendHandlers attaches handlers that raise the matching
 * property notification, and RemoveHandlers detaches the same delegate instances.
 */
using Caliburn.Micro;
using LanviTix.StoppingDistance.ActionProperties;
using LanviTix.StoppingDistance.Service;
using System.ComponentModel;

namespace LanviTix.StoppingDistance.ViewModels
{
    public class DeviationPathVisViewModel : Screen
    {
        private readonly IStoppingDistanceService _service;

        /// <summary>
        /// Kept in fields so that the same instances can be removed later; a new lambda would not
        /// match.
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateWhiskerGreenDistance;
        private readonly PropertyChangedEventHandler _delegateWhiskerYellowDistance;
        private readonly PropertyChangedEventHandler _delegateWhiskerRedDistance;

        public DeviationPathVisViewModel(IStoppingDistanceService service)
        {
            _service = service;

            // The sender and event arguments are ignored. Each handler only tells the binding to
            // read its distance again.
            _delegateWhiskerGreenDistance =
               (e, i) => { this.NotifyOfPropertyChange(nameof(WhiskerGreenDistance)); };
            _delegateWhiskerYellowDistance =
               (e, i) => { this.NotifyOfPropertyChange(nameof(WhiskerYellowDistance)); };
            _delegateWhiskerRedDistance =
               (e, i) => { this.NotifyOfPropertyChange(nameof(WhiskerRedDistance)); };

        }

        public string DeviationPathColor => Properties.Resources.DeviationPathColor;

        public string DeviationPathHeading => Properties.Resources.DeviationPathHeading;

        /// <summary>
        /// This uses the same store key as the flag in ActivateCalculationViewModel, so both views
        /// switch one setting. No handler here watches it for changes made elsewhere.
        /// </summary>
        public bool DeviationPathIsVisible
        {
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.DeviationPathIsVisible, false);
            set => _service.ServiceProperties.SetValue(StoppingDistanceProperties.DeviationPathIsVisible, value);
        }

        public string DeviationPathVisible => Properties.Resources.DeviationPathVisible;


        public int WhiskerGreenDistance
        {
            // The second argument is the fallback passed to GetValue. With no stored values,
            // green, yellow and red read as 0, 150 and 300.
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.WhiskerGreenDistance, 0);
            set => _service.ServiceProperties.SetValue(StoppingDistanceProperties.WhiskerGreenDistance, value);
        }

        public int WhiskerRedDistance
        {
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.WhiskerRedDistance, 300);
            set => _service.ServiceProperties.SetValue(StoppingDistanceProperties.WhiskerRedDistance, value);
        }

        public int WhiskerYellowDistance
        {
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.WhiskerYellowDistance, 150);
            set => _service.ServiceProperties.SetValue(StoppingDistanceProperties.WhiskerYellowDistance, value);
        }

        /// <summary>
        /// Pairs with RemoveHandlers. Calling it twice without removing in between doubles every
        /// notification.
        /// </summary>
        public void AppendHandlers()
        {
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.WhiskerGreenDistance)
                .PropertyChanged += _delegateWhiskerGreenDistance;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.WhiskerYellowDistance)
                .PropertyChanged += _delegateWhiskerYellowDistance;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.WhiskerRedDistance)
                .PropertyChanged += _delegateWhiskerRedDistance;
        }

        /// <summary>
        /// Detaches the exact delegates stored in the constructor, so the store no longer holds
        /// references to this view model.
        /// </summary>
        public void RemoveHandlers()
        {
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.WhiskerGreenDistance)
                .PropertyChanged -= _delegateWhiskerGreenDistance;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.WhiskerYellowDistance)
                .PropertyChanged -= _delegateWhiskerYellowDistance;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.WhiskerRedDistance)
                .PropertyChanged -= _delegateWhiskerRedDistance;
        }
    }
}
