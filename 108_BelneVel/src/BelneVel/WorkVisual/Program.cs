namespace BelneVel.WorkVisual
{
    using System;
    using AFApplicationCore;
    using WorkVisual.Properties;

    /// <summary>
    ///     Main application
    /// </summary>
    internal static class Program
    {
        /// <summary>
        ///     The application settings.
        /// </summary>
        private static readonly ApplicationConfiguration Configuration = new ApplicationConfiguration
        {
            IsMultiInstanceAllowed = false,
            OpenCommandName = "File.Open",
            WpfResourcesUri = null
        };

        /// <summary>
        ///     application core
        /// </summary>
        private static ApplicationCore applicationCore;

        /// <summary>
        ///     Gets the application core.
        /// </summary>
        public static ApplicationCore TheApplication
        {
            get
            {
                // Created lazily on first access, so the configuration is already fixed when the
                // core is built.
                return applicationCore
                       ?? (applicationCore = new ApplicationCore(Configuration));
            }
        }

        /// <summary>
        /// The main entry point of the application.
        /// </summary>
        /// <param name="args">The application arguments.</param>
        [STAThread()]
        private static void Main(string[] args)
        {
            // STAThread is required for the Windows Forms message loop and dialogs that the core
            // runs.
            TheApplication.Run(args);
        }
    }
}
