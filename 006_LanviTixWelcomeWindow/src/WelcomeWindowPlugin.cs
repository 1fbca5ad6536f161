/*
 * Plugin entry point exported to the host through MEF. It subscribes to layout loaded messages to
 * remember the loading status. On Initialize it reads remote settings through ApiDataAccess and
 * syncs the active flag, window size and last edit time into the ConfigurationManager. It then
 * stops, only runs the action item check, or lets WelcomeWindowExecutor open the page after a one
 * second delay.
 */
using Caliburn.Micro;
using LanviTix.WelcomeWindow.Commands;
using LanviTix.WelcomeWindow.Configuration;
using LanviTix.WelcomeWindow.Data;
using LanviTix.WelcomeWindow.Properties;
using LanviTix.WelcomeWindow.UI.View;
using LanviTix.WelcomeWindow.Utils;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.WelcomeWindow
{
    [Export(typeof(IPlugin))]
    public class WelcomeWindowPlugin : IPlugin, IHandle<LayoutLoadedMessage>
    {
        readonly ConfigurationManager _configurationManager;
        /// <summary>
        /// Set by Handle from each LayoutLoadedMessage and passed to the executor when Initialize
        /// creates it.
        /// </summary>
        LayoutLoadingStatus _layoutLoadingStatus;

        [ImportingConstructor]
        public WelcomeWindowPlugin([Import] IApplicationSettingService applicationSettingService)
        {
            _configurationManager = ConfigurationManager.GetInstance(applicationSettingService);
            _layoutLoadingStatus = LayoutLoadingStatus.None;
            var eventAggregator = IoC.Get<IEventAggregator>();
            // Subscribing in the constructor lets layout messages reach Handle before Initialize
            // runs.
            eventAggregator.Subscribe(this);
        }

        public void Handle(LayoutLoadedMessage message)
        {
            // The latest message wins; earlier statuses are overwritten.
            _layoutLoadingStatus = message.LoadingStatus;
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public System.Threading.Tasks.Task HandleAsync(LayoutLoadedMessage message, System.Threading.CancellationToken cancellationToken)
        {
            Handle(message);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public void Initialize()
        {
            if (_configurationManager.IsWelcomeWindowDeactivated)
            {
                return;
            }

            // The API is read with the quick timeout.
            ApiDataAccess apiData = ApiDataAccess.Create(
                Constants.ApiUrl,
                TimeSpan.FromMilliseconds(Constants.QuickResponesTimeoutInMillis));

            bool? isWelcomeWindowActive = IsWelcomeWindowActive(apiData);
            SaveWidthAndHeight(apiData);

            // A value arrives only when the API differs from the stored flag. For example, API
            // false over stored true sets DontShowAtStartupAgain to true and disables the command.
            if (_configurationManager != null && isWelcomeWindowActive != null)
            {
                _configurationManager.DontShowAtStartupAgain = !isWelcomeWindowActive.Value;
                OpenWelcomeWindowCommand.Instance.SetCanExecute(isWelcomeWindowActive.Value);
            }

            // Reads the flag after any update made above.
            if (!_configurationManager.IsWelcomeWindowActive)
            {
                return; // No further process needed
            }


            bool? isLastEditTimeUpToDate = IsLastEditTimeUpToDate(apiData);

            // The user opted out and no newer content is known, so only the action item check
            // against BaseUrl runs. Newer content overrides the opt-out.
            if (_configurationManager.DontShowAtStartupAgain &&
                (!isLastEditTimeUpToDate.HasValue || isLastEditTimeUpToDate.Value))
            {
                OpenWelcomeWindowCommand.CheckDisableActionItemAsync(
                    Constants.BaseUrl,
                    Constants.ExtendedResponesTimeoutInMillis);

                return; // No further process needed
            }

            // The loading status is handed over as it stands at this moment.
            var executor = new WelcomeWindowExecutor(
                _configurationManager,
                _layoutLoadingStatus);

            executor.OpenWelcomeWindowDelayed(TimeSpan.FromSeconds(1));
        }

        void SaveWidthAndHeight(ApiDataAccess? apiData)
        {
            // Width and height are copied on every start, whether or not they changed.
            if (null == apiData) return;

            _configurationManager.WelcomeWindowWidth = apiData.WelcomeWindowWidth;
            _configurationManager.WelcomeWindowHeight = apiData.WelcomeWindowHeight;
        }

        public void Exit()
        {
        }

        bool? IsWelcomeWindowActive(ApiDataAccess? apiDataAccess)
        {
            if (apiDataAccess == null) return null;

            // No change, or no API value, returns null so the caller leaves the settings alone.
            if (!IsWelcomeWindowActiveChanged(apiDataAccess, _configurationManager.IsWelcomeWindowActive)) return null;

            _configurationManager.IsWelcomeWindowActive = (bool)apiDataAccess.IsWelcomeWindowActive!;
            return apiDataAccess.IsWelcomeWindowActive!;
        }

        internal bool IsWelcomeWindowActiveChanged(ApiDataAccess apiDataAccess, bool isWelcomeWindowActive)
        {
            bool? checkValue = apiDataAccess.IsWelcomeWindowActive;

            // An unknown API value counts as no change.
            if (!checkValue.HasValue) return false;

            return !(checkValue == isWelcomeWindowActive);
        }

        /// <summary>
        /// Returns <c>null</c> if <paramref name="apiDataAccess"/> is null.<br/>
        /// Returns <c>true</c> if the last edit time of <paramref name="apiDataAccess"/> is unknown or
        /// the saved <c>LastEditTimeTicks</c> are up to date.<br/>
        /// Otherwise the last edit time from <paramref name="apiDataAccess"/> is saved to <c>LastEditTimeTicks</c>
        /// and <c>false</c> is returned.
        /// </summary>
        /// <param name="apiDataAccess"></param>
        bool? IsLastEditTimeUpToDate(ApiDataAccess? apiDataAccess)
        {
            if (apiDataAccess == null)
            {
                return null; // Unknown
            }

            DateTime? lastEditTimeFromApiAccess = apiDataAccess.LastEditTime;
            if (!lastEditTimeFromApiAccess.HasValue || lastEditTimeFromApiAccess.Value.Ticks == 0)
            {
                return true;
            }

            // DateTime comparison ignores Kind, so the stored and API times are compared by ticks
            // alone. Stored ticks of 0 mean nothing was saved yet: the API time is stored and
            // false is returned.
            if (_configurationManager.LastEditTimeTicks == 0 || new DateTime(_configurationManager.LastEditTimeTicks, DateTimeKind.Utc) < lastEditTimeFromApiAccess)
            {
                _configurationManager.LastEditTimeTicks = lastEditTimeFromApiAccess.Value.Ticks;

                return false; // it's not up to date
            }

            return true; // is up to date
        }
    }
}
