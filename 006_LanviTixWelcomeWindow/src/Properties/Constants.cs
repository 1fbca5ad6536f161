/*
 * Holds shared identifiers, web endpoints, a default window size and network timeouts for the
 * welcome window.
 */
namespace LanviTix.WelcomeWindow.Properties
{
    public static class Constants
    {
        /// <summary>
        /// Command ID of 'Open Welcome Window' command.
        /// </summary>
        public static readonly string OpenWelcomeWindowCommandId = "Show.WelcomeWindow.Id";

        /// <summary>
        /// InitializeAsync maps this host name to the offline content folder, so WebView2 loads
        /// local pages as if they came from a web host.
        /// </summary>
        public static readonly string VirtualHostName = "LocalWelcomeScreenHostName";
        /// <summary>
        /// The view uses these only when the configured width or height is below 1.
        /// </summary>
        public static readonly int DefaultWelcomeWindowWidth = 1280;
        public static readonly int DefaultWelcomeWindowHeight = 860;

        public static readonly string BaseUrl = "https://welcome.vendor.example/";
        public static readonly string ApiUrl = "https://www.vendor.example/en-us/api/welcomescreen/get?id=%7B3BE106D4-883D-420A-97EE-7DD93842F03E%7D";
        public static readonly string ManifestUrl = "https://welcome-pages.vendor.example/.vite/manifest.json";
        public static readonly string WebView2RuntimeDownloadPage = "https://developer.microsoft.com/en-us/microsoft-edge/webview2?ch=1&amp;form=MA13LH#download";

        /// <summary>
        /// Time for quick responses that should not block the UI thread.
        /// </summary>
        public static readonly double QuickResponesTimeoutInMillis = 1000;

        /// <summary>
        /// Longer timeout for server responses.
        /// </summary>
        public static readonly double ExtendedResponesTimeoutInMillis = 4000;
    }
}
