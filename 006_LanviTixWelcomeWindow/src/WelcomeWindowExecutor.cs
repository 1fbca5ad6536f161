/*
 * Shows the welcome page after the host has started. A DispatcherTimer delays the first attempt,
 * and OpenWelcomeWindow then checks the layout loading status and the WebView2 runtime.
 * DynamicProcess picks the live site or a saved copy, based on whether the saved index.html exists
 * and how fast the site answers. DoOnlineProcedure shows or updates the window with the live page,
 * then saves its HTML and downloads the manifest files as the fallback for later starts. A
 * Forbidden answer disables the action item.
 */
using Caliburn.Micro;
using LanviTix.WelcomeWindow.Commands;
using LanviTix.WelcomeWindow.Configuration;
using LanviTix.WelcomeWindow.Properties;
using LanviTix.WelcomeWindow.UI.View;
using LanviTix.WelcomeWindow.Utils;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.WelcomeWindow
{
    internal class WelcomeWindowExecutor
    {
        /// <summary>
        /// Passed to every WelcomeWindowView created here.
        /// </summary>
        readonly ConfigurationManager _configurationManager;
        /// <summary>
        /// Captured at construction, so status changes made in the plugin afterwards are not seen
        /// by this instance.
        /// </summary>
        readonly LayoutLoadingStatus _layoutLoadingStatus;

        public WelcomeWindowExecutor(ConfigurationManager configurationManager, LayoutLoadingStatus layoutLoadingStatus = LayoutLoadingStatus.None)
        {
            _configurationManager = configurationManager;
            _layoutLoadingStatus = layoutLoadingStatus;
        }

        internal void OpenWelcomeWindowDelayed(TimeSpan delay)
        {
            // The timer ticks on the dispatcher of the calling thread, so the handler runs there.
            var timer = new DispatcherTimer();
            timer.Tick += OnOpenWelcomeWindowDelayed;
            timer.Interval = delay;
            timer.Start();
        }

        internal async Task OpenWelcomeWindow()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            try
            {
                // The page is skipped while a layout is loading or once one has loaded.
                if (_layoutLoadingStatus == LayoutLoadingStatus.AfterLayoutLoaded ||
                    _layoutLoadingStatus == LayoutLoadingStatus.BeforeLayoutLoaded)
                {
                    return; // No need to open Home page
                }

                // Without the runtime, the user is informed and the download page address is
                // started as a process instead.
                if (!WebView2Helper.IsWebView2RuntimeInstalled())
                {
                    VcMessageBox.Show(Properties.Resources.NoWebView2RuntimeInstalled, true, null);
                    Process.Start(Constants.WebView2RuntimeDownloadPage);
                    return;
                }

                await DynamicProcess().ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                // Any failure is written to the host message service as an error rather than
                // rethrown.
                var messageService = IoC.Get<IMessageService>();
                messageService.AppendMessage($"{ex}", MessageLevel.Error);
            }
            finally
            {
            }
        }

        async Task DynamicProcess()
        {
            string appConfigFolder = GetAppConfigFolder();
            string baseUri = Constants.BaseUrl;
            string manifestUri = Constants.ManifestUrl;
            // The saved copy lives under AppConfigFolder\WelcomeWindow\OfflineContent, with
            // index.html as its entry page.
            string offlineContentFolderPath = Path.Combine(appConfigFolder, "WelcomeWindow", @"OfflineContent");
            string offlineHtmlFile = Path.Combine(offlineContentFolderPath, "index.html");

            double responesTimeoutQuickCheckInMillis = Constants.QuickResponesTimeoutInMillis;
            double responesTimeoutExtendedCheckInMillis = Constants.ExtendedResponesTimeoutInMillis;

            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            HttpStatusCode checkMessage;

            // Without a saved copy there is no fallback, so the single check gets both timeouts.
            // If the quick timeout were 2000 ms and the extended one 3000 ms, it would wait up to
            // 5000 ms.
            if (!File.Exists(offlineHtmlFile))
            {
                double totalResponesTimeoutInMillis = responesTimeoutQuickCheckInMillis + responesTimeoutExtendedCheckInMillis;
                checkMessage = HtmlHelper.CheckWebsiteAsync(baseUri, TimeSpan.FromMilliseconds(totalResponesTimeoutInMillis)).GetAwaiter().GetResult();
                if (checkMessage == HttpStatusCode.Forbidden)
                {
                    OpenWelcomeWindowCommand.DisableActionItem();
                }

                // Any other status, Forbidden included, ends here without opening a window.
                if (checkMessage != HttpStatusCode.OK)
                {
                    return; // Offline - no chance to open website
                }

                // Fresh install, no offline content available
                await DoOnlineProcedure(
                    stopwatch,
                    baseUri,
                    manifestUri,
                    appConfigFolder,
                    offlineContentFolderPath,
                    offlineHtmlFile).ConfigureAwait(false);

                return;
            }
            // With a saved copy, only the quick timeout is spent before falling back to it.
            checkMessage = HtmlHelper.CheckWebsiteAsync(baseUri, TimeSpan.FromMilliseconds(responesTimeoutQuickCheckInMillis)).GetAwaiter().GetResult();

            if (checkMessage == HttpStatusCode.Forbidden)
            {
                OpenWelcomeWindowCommand.DisableActionItem();
                return;
            }
            if (checkMessage == HttpStatusCode.OK)
            {
                await DoOnlineProcedure(
                    stopwatch,
                    baseUri,
                    manifestUri,
                    appConfigFolder,
                    offlineContentFolderPath,
                    offlineHtmlFile).ConfigureAwait(false);

                return;
            }

            // The quick check failed without Forbidden, so the saved page is shown first. The
            // title stays empty if the file has none.
            HtmlHelper.TryGetTitleFromFile(offlineHtmlFile, out string welcomeWindowTitle);

            string offlineVirtualSourceUri = string.Format(
                @"https://{0}/{1}",
                Constants.VirtualHostName,
                Path.GetFileName(offlineHtmlFile));

            WelcomeWindowView welcomeWindow = new WelcomeWindowView(_configurationManager, welcomeWindowTitle)
            {
                Owner = Application.Current.MainWindow,
                ResizeMode = ResizeMode.NoResize
            };

            // Queues the modal dialog on its dispatcher and returns without waiting for it to
            // close, so initialization continues here.
            DialogHelper.ShowDialogAsync(welcomeWindow);

            await welcomeWindow.InitializeAsync(
                offlineVirtualSourceUri,
                false,
                appConfigFolder,
                offlineContentFolderPath).ConfigureAwait(false);

            // The site gets a second, longer chance while the saved page is on screen.
            checkMessage = HtmlHelper.CheckWebsiteAsync(baseUri, TimeSpan.FromMilliseconds(responesTimeoutExtendedCheckInMillis)).GetAwaiter().GetResult();

            // Forbidden closes the offline window on its own dispatcher; because Forbidden is not
            // OK, the method then returns.
            if (checkMessage == HttpStatusCode.Forbidden)
            {
                welcomeWindow.Dispatcher.Invoke(welcomeWindow.Close);
                OpenWelcomeWindowCommand.DisableActionItem();
            }

            if (checkMessage != HttpStatusCode.OK)
            {
                return; // Offline - no chance to open website
            }

            // The open window is passed in so DoOnlineProcedure navigates it to the live site
            // instead of opening a second one.
            await DoOnlineProcedure(
                stopwatch,
                baseUri,
                manifestUri,
                appConfigFolder,
                offlineContentFolderPath,
                offlineHtmlFile,
                welcomeWindow).ConfigureAwait(false);
        }

        static string GetAppConfigFolder()
        {
            // The AppConfigFolder setting may contain path variables, which are expanded here.
            var appConfig = IoC.Get<IAppConfigSettings>();
            var appConfigFolder = PathUtility.ExpandPathVariables(appConfig.GetValue<string>("AppConfigFolder"), true, true);

            return appConfigFolder;
        }

        async Task DoOnlineProcedure(
            Stopwatch stopwatch,
            string baseUri,
            string manifestUri,
            string appConfigFolder,
            string offlineContentFolderPath,
            string offlineHtmlFile,
            WelcomeWindowView welcomeWindow = default)
        {
            stopwatch.Restart();

            // The live HTML is fetched with the quick timeout only; on failure htmlContent and the
            // title stay empty.
            HtmlHelper.TryGetHtmlContent(
                baseUri,
                out string htmlContent,
                TimeSpan.FromMilliseconds(Constants.QuickResponesTimeoutInMillis));

            stopwatch.Restart();

            HtmlHelper.TryGetTitle(htmlContent, out string welcomeWindowTitle);
            // With no window yet, a new dialog is created; otherwise the existing one is navigated
            // to the live URL with the new title.
            if (welcomeWindow == default)
            {
                welcomeWindow = new WelcomeWindowView(_configurationManager, welcomeWindowTitle)
                {
                    Owner = Application.Current.MainWindow,
                    ResizeMode = ResizeMode.NoResize
                };

                DialogHelper.ShowDialogAsync(welcomeWindow);

                await welcomeWindow.InitializeAsync(
                    baseUri,
                    true,
                    appConfigFolder,
                    offlineContentFolderPath).ConfigureAwait(false);
            }
            else
            {
                await welcomeWindow.NavigateAsync(
                    baseUri,
                    true,
                    welcomeWindowTitle).ConfigureAwait(false);
            }

            // Saving happens after the window is shown. An empty htmlContent writes nothing, which
            // leaves any earlier index.html in place.
            stopwatch.Restart();

            // Save Html
            HtmlHelper.Save(offlineHtmlFile, htmlContent);

            // Manifest files go into the folder that holds index.html, refreshing the fallback
            // used on later starts.
            stopwatch.Restart();

            // Download all needed content
            await HtmlHelper.DownloadWebContentAsync(baseUri, manifestUri, offlineContentFolderPath).ConfigureAwait(false);
        }

        async void OnOpenWelcomeWindowDelayed(object? sender, EventArgs e)
        {
            // Stopping the timer on its first tick makes the delayed open run once per
            // OpenWelcomeWindowDelayed call.
            if (sender is DispatcherTimer timer)
            {
                timer.Stop();
            }
            await OpenWelcomeWindow().ConfigureAwait(false);
        }
    }
}
