/*
 * Drives one projector action through the framework lifecycle. Run stores the action and starts
 * the application, and OnInitialized subscribes to the UI Loaded and framework Terminated events.
 * OnMainLoaded then resolves IProjector, runs the action and stores its result as the process exit
 * code before closing the UI. On termination the temp directory is removed, and exceptions raised
 * during the run go through OnException.
 */
using System;
using System.Configuration;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO;

namespace Landalia.Projector
{
    /// <summary>
    /// Hosts the Syritia component framework headless with the console UI, and runs one projector
    /// action once the framework has loaded.
    /// </summary>
    public class ProjectorApplicationCore : ApplicationCore
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<ProjectorApplicationCore>();

        public ProjectorApplicationCore()
            : base(Configuration)
        {
        }

        /// <summary>
        /// The constructor reads this once through base(Configuration), so any replacement must be
        /// assigned before an instance is created; the main window stays hidden and several
        /// instances may run.
        /// </summary>
        public static ApplicationConfiguration Configuration { get; set; } = new ApplicationConfiguration
        {
            MainWindowConstructor = "GetMainForm",
            UiFrameworkImplType = "Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl",
            HideMainWindow = true,
            IsMultiInstanceAllowed = true
        };

        private Func<IProjector, int> actionToExecute;
        private IUIFramework2 uiFramework2;

        /// <summary>
        /// Resolved lazily and cached; a null result is not cached, so the lookup repeats on the
        /// next access.
        /// </summary>
        public IUIFramework2 UiFramework2 => uiFramework2 ??
                                          (uiFramework2 =
                                              ServiceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2);

        public bool WaitForKeyAfterException { get; set; }

        public void Run([NotNull] Func<IProjector, int> action)
        {
            if (action is null)
                throw new ArgumentNullException(nameof(action));

            // Set up the exception and initialization handling
            var consoleAppExceptionHandling = new ConsoleApplicationExceptionHandling();
            consoleAppExceptionHandling.HandleException += OnException;

            // Must be stored before the base Run call, because OnMainLoaded invokes it once the UI
            // has loaded.
            actionToExecute = action;

            // Run the application
            Run(Environment.GetCommandLineArgs(), consoleAppExceptionHandling);
        }

        protected override void OnInitialized()
        {
            UiFramework2.Loaded += OnMainLoaded;
            var componentFramework = ServiceProvider.GetService(typeof(ISyritiaComponentFramework));
            ((ISyritiaComponentFramework)componentFramework).Terminated += OnFramworkTerminated;
        }

        /// <summary>
        /// A failure to delete the temp directory is only logged as a warning.
        /// </summary>
        private void OnFramworkTerminated(object sender, EventArgs e)
        {
            try
            {
                logger.Debug("Deleting temp directory {0}", ApplicationPaths.TempPath);
                DirectoryExtended.DeleteFailSafe(ApplicationPaths.TempPath, true);
            }
            catch (Exception exc)
            {
                logger.Warn("Could not delete temp directory " + ApplicationPaths.TempPath + ".", exc);
            }
        }

        /// <summary>
        /// Errors reading a user.config file are logged at debug level and skip the error report.
        /// All others are logged as errors, and when WaitForKeyAfterException is set, the console
        /// waits for a line.
        /// </summary>
        private void OnException(object sender, ExceptionHandlingEventArgs e)
        {
            if (e.Exception is ConfigurationErrorsException ce)
            {
                if (!(ce.Filename is null) && ce.Filename.EndsWith("user.config"))
                {
                    // If we get an exception that the user.config could not be read, just log it and
                    // prevent automated generation of the error report.

                    logger.Debug("UNHANDLED EXCEPTION", e.Exception);
                    e.CreateReport = false;
                    return;
                }
            }

            logger.Error("UNHANDLED EXCEPTION", e.Exception);

            if (WaitForKeyAfterException)
                Console.ReadLine();
        }

        /// <summary>
        /// A missing IProjector service throws before the try block, so it is not turned into an
        /// exit code here. Once the action has started, an exception from it sets
        /// UnknownExecutionError, and the UI is closed in every case.
        /// </summary>
        private void OnMainLoaded(object sender, EventArgs e)
        {
            IProjector commandLineApp = (IProjector)ServiceProvider.GetService(typeof(IProjector));
            if (commandLineApp is null)
                throw new ServiceNotFoundException();

            try
            {
                Environment.ExitCode = actionToExecute.Invoke(commandLineApp);
            }
            catch (Exception exc)
            {
                logger.Error("UNHANDLED EXCEPTION", exc);
                Environment.ExitCode = ProjectorReturnCodes.UnknownExecutionError;
            }
            finally
            {
                UiFramework2.Close();
            }
        }
    }
}
