/*
 * Exposes the start point, end point, sampling rate and the two pick-mode flags as view-model
 * properties that read and write the service's property store, so the values live only in that
 * store. Setters notify bindings themselves, except EndPoint, and AppendHandlers subscribes a
 * stored delegate to each store property so changes made elsewhere also refresh the view.
 * RemoveHandlers must take off the same delegate instances, which is why they are kept in fields.
 * The start and end pick flags exclude each other: setting one to true clears the other first.
 */
using System.ComponentModel;
using Caliburn.Micro;
using LanviTix.StoppingDistance.ActionProperties;
using LanviTix.StoppingDistance.Service;
using LanviTix.Utils.Utilities;

namespace LanviTix.StoppingDistance.ViewModels
{
    public class SimuConfigViewModel : Screen
    {
        /// <summary>
        /// Each delegate only re-raises the matching property name, so the view re-reads the value
        /// from the store.
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateEndPoint;
        private readonly PropertyChangedEventHandler _delegateIsEndBtnClicked;
        private readonly PropertyChangedEventHandler _delegateIsStartBtnClicked;
        private readonly PropertyChangedEventHandler _delegateSamplingRate;
        private readonly PropertyChangedEventHandler _delegateStartPoint;
        private readonly IStoppingDistanceService _service;

        public SimuConfigViewModel(IStoppingDistanceService service)
        {
            _service = service;
            _delegateStartPoint = delegate { NotifyOfPropertyChange(nameof(StartPoint)); };
            _delegateEndPoint = delegate { NotifyOfPropertyChange(nameof(EndPoint)); };
            _delegateSamplingRate = delegate { NotifyOfPropertyChange(nameof(SamplingRate)); };
            _delegateIsEndBtnClicked = delegate { NotifyOfPropertyChange(nameof(IsEndBtnClicked)); };
            _delegateIsStartBtnClicked = delegate { NotifyOfPropertyChange(nameof(IsStartBtnClicked)); };
        }

        public string EndPoint
        {
            // Reads "None" when no end point has been stored.
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.EndPointName, "None");
            // Unlike StartPoint, this setter raises no notification itself; the view refreshes
            // only through the store's change event subscribed in AppendHandlers.
            set => _service.ServiceProperties.SetValue(StoppingDistanceProperties.EndPointName, value);
        }

        public bool IsEndBtnClicked
        {
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.IsEndBtnClicked, false);
            set
            {
                // Example: setting this to true while the start flag is true first runs the start
                // setter with false, which stores false and notifies, then stores true here.
                // Setting false leaves the start flag as it is, and the inner call cannot recurse
                // back because it passes false.
                if (value)
                {
                    IsStartBtnClicked = false;
                }

                _service.ServiceProperties.SetValue(StoppingDistanceProperties.IsEndBtnClicked, value);
                NotifyOfPropertyChange(nameof(IsEndBtnClicked));
            }
        }

        public bool IsStartBtnClicked
        {
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.IsStartBtnClicked, false);
            set
            {
                if (value)
                {
                    // Mirrors the end flag setter: only a true value clears the other flag, so at
                    // most one of the two is left true by these setters.
                    IsEndBtnClicked = false;
                }

                _service.ServiceProperties.SetValue(StoppingDistanceProperties.IsStartBtnClicked, value);
                NotifyOfPropertyChange(nameof(IsStartBtnClicked));
            }
        }

        public int SamplingRate
        {
            // Falls back to the default rate defined with the property keys when no rate has been
            // stored.
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.SamplingRate,
                StoppingDistanceProperties.SamplingRateDefault);

            set
            {
                // Any integer is stored here; the minimum check is not made in this setter.
                _service.ServiceProperties.SetValue(StoppingDistanceProperties.SamplingRate, value);
                NotifyOfPropertyChange(nameof(SamplingRate));
            }
        }

        public string SimuConfigEnd => Properties.Resources.SimuConfigEnd;

        public string SimuConfigHeading => Properties.Resources.SimuConfigHeading;

        public string SimuConfigSampling => Properties.Resources.SimuConfigSampling;

        public string SimuConfigSamplingMin => Properties.Resources.SimuConfigSamplingMin;

        public string SimuConfigStart => Properties.Resources.SimuConfigStart;

        public string StartPoint
        {
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.StartPointName, "None");
            set
            {
                _service.ServiceProperties.SetValue(StoppingDistanceProperties.StartPointName, value);
                NotifyOfPropertyChange(nameof(StartPoint));
            }
        }

        /// <summary>
        /// Both marker icon paths are rebuilt from the application folder on every read.
        /// </summary>
        public string StopLocationsImagePathEnd => $"{PathHelper.GetApplicationFolderAbsolute()}" +
                                                   "/Icons/StoppingDistance/SimuConfigView/StopLocationEnd.svg";

        public string StopLocationsImagePathStart => $"{PathHelper.GetApplicationFolderAbsolute()}" +
                                                     "/Icons/StoppingDistance/SimuConfigView/StopLocationStart.svg";

        /// <summary>
        /// Calling this twice without RemoveHandlers in between would subscribe each delegate twice
        /// and raise every notification twice.
        /// </summary>
        public void AppendHandlers()
        {
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.StartPointName).PropertyChanged +=
                _delegateStartPoint;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.EndPointName).PropertyChanged +=
                _delegateEndPoint;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.SamplingRate).PropertyChanged +=
                _delegateSamplingRate;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.IsStartBtnClicked).PropertyChanged +=
                _delegateIsStartBtnClicked;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.IsEndBtnClicked).PropertyChanged +=
                _delegateIsEndBtnClicked;
        }

        /// <summary>
        /// Unsubscribes the same five delegate instances that AppendHandlers added, one per store
        /// property.
        /// </summary>
        public void RemoveHandlers()
        {
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.StartPointName).PropertyChanged -=
                _delegateStartPoint;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.EndPointName).PropertyChanged -=
                _delegateEndPoint;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.SamplingRate).PropertyChanged -=
                _delegateSamplingRate;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.IsStartBtnClicked).PropertyChanged -=
                _delegateIsStartBtnClicked;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.IsEndBtnClicked).PropertyChanged -=
                _delegateIsEndBtnClicked;
        }
    }
}
