namespace BelneVel.AFApplicationCore.SplashScreenHandling
{
    using System;
    using System.Threading;
    using System.Windows.Threading;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Shows the splash screen window on a thread of its own, so it stays responsive while the application
    /// starts on the main thread. The window marshals progress and close calls to its own dispatcher.
    /// </summary>
    internal static class SplashScreen
    {
        private static SplashScreenWindow window;

        internal static void ShowSplashScreen()
        {
            if (window != null)
            {
                return;
            }

            using (var shown = new ManualResetEventSlim())
            {
                var thread = new Thread(() =>
                {
                    try
                    {
                        var splashWindow = new SplashScreenWindow();
                        splashWindow.Closed += (s, e) => splashWindow.Dispatcher.InvokeShutdown();
                        splashWindow.Show();
                        window = splashWindow;
                    }
                    catch (Exception ex)
                    {
                        // The splash screen is only a courtesy: the application starts without it.
                        DebugLogger.WriteError(ex);
                        return;
                    }
                    finally
                    {
                        shown.Set();
                    }

                    Dispatcher.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                shown.Wait();
            }
        }

        /// <summary>
        /// Closes the splash screen, at once or after its fade-out animation. Does nothing if none is shown.
        /// </summary>
        internal static void HideSplashScreen(bool immediate)
        {
            SplashScreenWindow splashWindow = Interlocked.Exchange(ref window, null);
            splashWindow?.StartClose(immediate);
        }

        internal static void UpdateProgress(string progressText)
        {
            window?.UpdateProgress(progressText);
        }
    }
}
