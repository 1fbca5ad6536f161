namespace Caliburn.Micro
{
    /// <summary>
    /// The synchronous screen calls of Caliburn.Micro 3 that the integration's docking code makes
    /// (TryActivate, TryClose); Caliburn.Micro 5 (served here) has only their asynchronous forms, so
    /// this assembly carries them, handing on to those.
    /// </summary>
    internal static class ScreenCompatibilityExtensions
    {
        /// <summary>Activates the screen (when it can be activated).</summary>
        public static void TryActivate(this Screen screen)
        {
            ScreenExtensions.TryActivateAsync(screen).GetAwaiter().GetResult();
        }

        /// <summary>Asks the screen's conductor (or view) to close it.</summary>
        public static void TryClose(this Screen screen)
        {
            screen.TryCloseAsync().GetAwaiter().GetResult();
        }
    }
}
