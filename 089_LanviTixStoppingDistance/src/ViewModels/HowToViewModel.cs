/*
 * Supplies the help pane's text from resources and switches its picture between an enabled and a
 * disabled image to follow the shared stop-panel lock. AppendHandlers subscribes to the lock
 * condition's RequerySuggested event and then runs the handler once, so the image matches the
 * current lock state without waiting for the next notification. RemoveHandlers takes the same
 * subscription off, and the stop panel view model calls both from its own handler setup.
 */
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.StoppingDistance.Service;
using LanviTix.Utils.Utilities;

namespace LanviTix.StoppingDistance.ViewModels
{
    public class HowToViewModel : Screen
    {
        private readonly IStoppingDistanceService _service;
        private readonly ILogger logger = LoggerFactory.GetLogger<StoppingDistanceService>();

        private string _howToImagePath;

        public HowToViewModel(IStoppingDistanceService service)
        {
            _service = service;
        }

        public string HowToDescription => Properties.Resources.HowToDescription;

        public string HowToImagePath
        {
            get => _howToImagePath;
            set
            {
                _howToImagePath = value;
                // Raising the change lets a bound image follow each switch made by the lock
                // handler.
                NotifyOfPropertyChange(nameof(HowToImagePath));
            }
        }

        /// <summary>
        /// Both image paths are rebuilt from the application folder on every read rather than
        /// stored.
        /// </summary>
        public string HowToImagePathDisabled =>
            $"{PathHelper.GetApplicationFolderAbsolute()}" +
            "/Icons/StoppingDistance/HowToView/HowToImageDisabled.png";

        public string HowToImagePathEnabled =>
            $"{PathHelper.GetApplicationFolderAbsolute()}" +
            "/Icons/StoppingDistance/HowToView/HowToImage.png";

        public string HowToPoint1 => Properties.Resources.HowToPoint1;

        public string HowToPoint2 => Properties.Resources.HowToPoint2;

        public string HowToPoint3 => Properties.Resources.HowToPoint3;

        public void AppendHandlers()
        {
            var stopPanelLock = LandaliaStopPanelLockCondition.Instance;
            stopPanelLock.RequerySuggested += OnRequerySuggested;

            try
            {
                // The singleton is passed as sender because the handler casts sender to that type;
                // an exception from this first run is logged and not rethrown.
                OnRequerySuggested(stopPanelLock, null);
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        public void RemoveHandlers()
        {
            var stopPanelLock = LandaliaStopPanelLockCondition.Instance;
            stopPanelLock.RequerySuggested -= OnRequerySuggested;
        }

        /// <summary>
        /// Picks the disabled image when any lock reason is set and the enabled image otherwise; an
        /// ArgumentException raised while setting the path is swallowed and the previous image
        /// stays.
        /// </summary>
        private void OnRequerySuggested(object sender, System.EventArgs e)
        {
            try
            {
                if (((LandaliaStopPanelLockCondition)sender).IsLocked)
                {
                    HowToImagePath = HowToImagePathDisabled;
                }
                else
                {
                    HowToImagePath = HowToImagePathEnabled;
                }
            }
            catch (System.ArgumentException)
            {
                // do nothing
            }
        }
    }
}
