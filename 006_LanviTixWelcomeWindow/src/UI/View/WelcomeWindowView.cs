/*
 * Hosts the welcome page in a WPF window with a WebView2 control and passes application state and
 * user actions between the page and the host. The constructor sizes and titles the window from the
 * configuration manager. InitializeAsync must then run to create the browser core, map the offline
 * folder to a virtual host, inject the state JSON as window.globalSettings and load the first
 * page. NavigateAsync and SetIsOnline do nothing until CoreWebView2 exists, and nothing after
 * Dispose. Bracketed local paths open a layout file, new-window requests go to the default
 * browser, and closing disposes the browser.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using LanviTix.WelcomeWindow.Configuration;
using LanviTix.WelcomeWindow.Properties;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using LanviTix.WelcomeWindow.Data;
using LanviTix.WelcomeWindow.Utils;

namespace LanviTix.WelcomeWindow.UI.View
{
    /// <summary>
    ///  A view for the welcome window.
    ///  This view is responsible for displaying the welcome window and handling user interactions.
    ///  It uses WebView2 to display the content and provides functionality to navigate to different pages.
    /// </summary>
    public partial class WelcomeWindowView : IDisposable
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Source of the window size and the don't-show flag; the checkbox handler writes the flag
        /// back here.
        /// </summary>
        private readonly ConfigurationManager _configurationManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="WelcomeWindowView"/> class.
        /// </summary>
        /// <param name="configurationManager"></param>
        /// <param name="title"></param>
        public WelcomeWindowView(ConfigurationManager configurationManager, string title)
        {
            InitializeComponent();

            _configurationManager = configurationManager;

            SetWindowSize(_configurationManager.WelcomeWindowWidth, _configurationManager.WelcomeWindowHeight);
            SetTitle(title);
            SetWindowIcon();
            DontShowAtStartupAgainCheckbox.IsChecked = _configurationManager.DontShowAtStartupAgain;
            DontShowAtStartupAgainCheckbox.Content = Properties.Resources.DontShowAtStartupAgainBtn;
        }
        /// <summary>
        /// Releases the browser as the window closes. After that no navigation or script call has
        /// any effect, because MyWebView is null.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Dispose();
        }

        private void SetWindowSize(int width, int height)
        {
            // Values below 1 use the defaults: a configured 0 x 650 gives 1280 x 650, while 900 x
            // 0 gives 900 x 860.
            Width = width < 1 ? Constants.DefaultWelcomeWindowWidth : width;
            Height = height < 1 ? Constants.DefaultWelcomeWindowHeight : height;
        }

        internal void SetTitle(string title)
        {
            Title = title;
        }

        private void SetWindowIcon()
        {
            try
            {
                // A bad path or a missing image throws here, and the window keeps its default
                // icon.
                Icon = new BitmapImage(ApplicationLogoPngImage);
            }
            catch (Exception)
            {
                // do nothing...
            }
        }
        /// <summary>
        /// Gets the URI for the logo image.
        /// </summary>
        public Uri ApplicationLogoPngImage => new Uri(IoC.Get<ICustomizationService>().GetImagePath("appIcon.png"), UriKind.RelativeOrAbsolute);

        #region WebView 2 methods - https://learn.microsoft.com/en-us/microsoft-edge/webview2/get-started/wpf

        /// <summary>
        /// Navigates to the specified URI asynchronously.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="isOnline"></param>
        /// <returns></returns>
        internal async Task NavigateAsync(string uri, bool? isOnline = null)
        {
            // Ensure the WebView is initialized before attempting navigation.
            if (MyWebView == null || !MyWebView.IsInitialized || MyWebView.CoreWebView2 == null)
            {
                return;
            }
            // Registering the flag as a document-created script before Navigate lets the new page
            // see it from its first moment, and each call adds one more such script. The value
            // true becomes the JavaScript literal true, because ToString gives "True" and that is
            // then lowercased.
            if (isOnline.HasValue)
            {
                await MyWebView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync($@"window.globalSettings = window.globalSettings || {{}}; window.globalSettings.IsOnline = {isOnline.Value.ToString().ToLowerInvariant()};");
            }
            MyWebView.CoreWebView2.Navigate(uri);

            // Without a flag, only navigation happens. InitializeAsync takes this path, which
            // leaves the online state to the injected settings JSON.
            if (!isOnline.HasValue)
            {
                return;
            }

            // Also sets the flag on the document currently loaded, because the registered script
            // runs only for documents created later.
            await SetIsOnline(isOnline.Value).ConfigureAwait(false);
        }

        /// <summary>
        /// Navigates to the specified URI asynchronously and updates the title.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="isOnline"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        internal async Task NavigateAsync(string uri, bool isOnline, string title)
        {
            // Runs on the UI thread, so callers on other threads can change the title and
            // navigate. The await ends once the action has run, not when navigation completes,
            // because the inner call is not awaited.
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                SetTitle(title);
                _ = NavigateAsync(uri, isOnline).ConfigureAwait(false);
            }));
        }
        private void CheckBox_CheckedChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!(sender is CheckBox checkBox))
            {
                return;
            }

            // If the value is already set, no need to do anything
            if (_configurationManager.DontShowAtStartupAgain == checkBox.IsChecked.Value)
            {
                return;
            }

            // Check validity of the checkbox state change
            if (checkBox.IsChecked.Value)
            {
                // Only turning the option on needs confirmation; unchecking is saved without a
                // prompt.
                string header = Properties.Resources.DontShowAtStartupAgainPopUpInfoHeader;
                string footer = Properties.Resources.DontShowAtStartupAgainPopUpInfoFooter;
                string title = $"{Properties.Resources.DontShowAtStartupAgainBtn}";

                var result = TelveVo.UX.Shared.VcMessageBox.Show(
                    $"{header}\n\n{footer}\n\n{title}?",
                    Properties.Resources.DontShowAtStartupAgainPopUpInfoTitle,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);

                if (result != MessageBoxResult.Yes)
                {
                    // Reverting sets IsChecked back to the stored false value. If that raises this
                    // handler again, it stops at the equality check, so the user is not asked
                    // twice.
                    checkBox.IsChecked = false;
                    return;
                }
            }

            // Set the configuration value based on the checkbox state
            _configurationManager.DontShowAtStartupAgain = checkBox.IsChecked.Value;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the view and release resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Handlers are detached before disposing, so none runs against the released control.
            // Setting MyWebView to null makes the guards in NavigateAsync, AddScriptToWebView and
            // SetIsOnline return early afterward.
            MyWebView.NavigationStarting -= WebView_NavigationStarting;
            MyWebView.NavigationCompleted -= WebView_NavigationCompleted;
            MyWebView.Dispose();
            MyWebView = null;
        }

        /// <summary>
        /// Initializes the WebView2 control with the specified URI and settings.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="isOnline"></param>
        /// <param name="appConfigFolder"></param>
        /// <param name="offlineContentFolderPath"></param>
        /// <returns></returns>
        internal async Task InitializeAsync(string uri, bool isOnline, string appConfigFolder, string offlineContentFolderPath)
        {
            // Any failure here, such as a missing WebView2 runtime, is swallowed. CoreWebView2
            // then stays null and later navigation calls do nothing.
            try
            {
                _stopwatch.Start();

                // Ensure the WebView2 environment is created with the specified user data folder.
                var welcomeWindowAppConfigFolder = Path.Combine(appConfigFolder, nameof(WelcomeWindow));
                // Browser user data goes to a WelcomeWindow subfolder, so C:\cfg gives
                // C:\cfg\WelcomeWindow. The null first argument uses the installed WebView2
                // runtime.
                var environment = await CoreWebView2Environment.CreateAsync(null, welcomeWindowAppConfigFolder);

                // Ensure the WebView2 is initialized with the environment.
                await MyWebView.EnsureCoreWebView2Async(environment);

                // Handle navigation events to open local layouts.
                MyWebView.NavigationStarting += WebView_NavigationStarting;
                MyWebView.NavigationCompleted += WebView_NavigationCompleted;

                // The rest of the setup touches CoreWebView2, so it runs through the window's
                // dispatcher on the UI thread.
                await Dispatcher.BeginInvoke(new Action(() =>
                {
                    MyWebView.CoreWebView2.Settings.IsStatusBarEnabled = false;
                    MyWebView.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;

                    // Create new virtual host for local content.
                    SetVirtualHostNameToFolderMapping(
                        Constants.VirtualHostName,
                        offlineContentFolderPath,
                        CoreWebView2HostResourceAccessKind.DenyCors);

                    // The state script is registered before the first navigation, so the page
                    // finds window.globalSettings as soon as its document is created. An empty
                    // string from AsJsonString means nothing is added.
                    AddScriptToWebView(DataContainer.AsJsonString(isOnline, _configurationManager.DontShowAtStartupAgain));

                    // No online flag is passed, so IsOnline comes only from the settings JSON, and
                    // the call is not awaited.
                    _ = NavigateAsync(uri).ConfigureAwait(false);

                }));
            }
            catch (Exception)
            {
                // do nothing...
            }
        }
        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            // Cancel the new window request.
            e.Handled = true;

            // Open web links with default OS web browser
            if (!Uri.TryCreate(e.Uri, UriKind.Absolute, out var target) ||
                (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps))
            {
                // Only absolute http or https addresses leave the app. A relative link or a file:
                // URI is dropped, and the popup stays suppressed either way.
                return;
            }

            // UseShellExecute lets the operating system open the address in the default browser.
            Process.Start(new ProcessStartInfo(target.AbsoluteUri) { UseShellExecute = true });
        }


        /// <summary>
        /// Event is raised prior to the display of each web page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void WebView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs args)
        {
            try
            {
                // Find the local path between square brackets []
                var match = Regex.Match(args.Uri, @"\[(.*?)\]");
                // The lazy pattern takes the first bracketed segment. A URI ending in [C:%5Ca%5Cb]
                // yields C:%5Ca%5Cb, which UnescapeDataString turns into C:\a\b. These are the
                // brackets that DataContainer.Create puts around recent file paths.
                if (match.Success)
                {
                    // Cancelling happens before the file check, so a bracketed URI never loads,
                    // even when the file is missing.
                    args.Cancel = true;
                    string localPath = Uri.UnescapeDataString(match.Groups[1].Value);
                    if (!File.Exists(localPath))
                    {
                        return;
                    }

                    // close welcoome window
                    Close();

                    // open layout locally
                    LayoutHelper.OpenLayout(localPath);
                }
            }
            catch (Exception)
            {
                // do nothing...
            }
        }

        /// <summary>
        /// Event is raised when a page is completely loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs args)
        {
            try
            {
            }
            catch (Exception)
            {
                // do nothing...
            }
        }

        /// <summary>
        /// Sets a virtual host name to a folder mapping for the WebView2 control.
        /// This allows the WebView2 to serve content from the specified folder.
        /// </summary>
        /// <param name="hostName"></param>
        /// <param name="folderPath"></param>
        /// <param name="accessKind"></param>
        private void SetVirtualHostNameToFolderMapping(string hostName, string folderPath, CoreWebView2HostResourceAccessKind accessKind)
        {
            // The folder is created when absent, so the mapping always points at an existing
            // directory.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            MyWebView.CoreWebView2.SetVirtualHostNameToFolderMapping(hostName, folderPath, accessKind);
        }

        /// <summary>
        /// Adds a JavaScript snippet to the WebView2 control that will be executed when the document is created.
        /// </summary>
        /// <param name="settingsJson"></param>
        private void AddScriptToWebView(string settingsJson)
        {
            if (string.IsNullOrEmpty(settingsJson))
            {
                return;
            }
            if (MyWebView == null || MyWebView.CoreWebView2 == null)
            {
                return;
            }
            // Replaces window.globalSettings as a whole in every new document. The JSON is
            // inserted as a JavaScript object literal, and the returned task is not awaited.
            var js = $@"window.globalSettings = {settingsJson};";
            _ = MyWebView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(js);
        }

        /// <summary>
        /// Sets the IsOnline property of the global settings object in the WebView2.
        /// </summary>
        /// <param name="isOnline"></param>
        /// <returns></returns>
        internal async Task SetIsOnline(bool isOnline)
        {
            if (MyWebView == null || MyWebView.CoreWebView2 == null)
            {
                return;
            }

            // Unlike the settings script, this keeps any existing globalSettings fields and sets
            // only IsOnline, creating an empty object first if none exists. It runs once, on the
            // current document.
            var js = $@"window.globalSettings = window.globalSettings || {{}}; window.globalSettings.IsOnline = {isOnline.ToString().ToLowerInvariant()};";

            try
            {
                // Script errors are swallowed, so a page that is still loading or has gone away
                // simply misses the update.
                await MyWebView.CoreWebView2.ExecuteScriptAsync(js).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // do nothing...
            }
        }

        #endregion
    }
}
