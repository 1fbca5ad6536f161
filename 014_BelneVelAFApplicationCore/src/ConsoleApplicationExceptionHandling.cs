using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using System.Windows.Threading;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.Reporting;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// This component is activated before any UI will be presented to the user, to ensure that here are
    /// no exception, no matter when thrown. If an exception is caught, a crash report is written.
    /// </summary>
    public class ConsoleApplicationExceptionHandling : IExceptionHandling
    {
        private SyritiaComponentFramework componentFramework;

        /// <summary>
        /// Constructor
        /// </summary>
        public ConsoleApplicationExceptionHandling()
        {
            // catch exceptions in all other threads
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            // Application.ThreadException covers Windows Forms UI thread exceptions, which do not
            // reach AppDomain.UnhandledException.
            Application.ThreadException += ApplicationThreadException;

            //Workaround to trigger connection to configuration manager. This way .NET knows how to handle access to
            //AppDomain.CurrentDomain.SetupInformation.ConfigurationFile later on in DotNetConfig!
            ConfigurationManager.GetSection("DoesNotExist");

            //Initial exit code when application crashes on application initialization
            ExitCode = ApplicationExitCode.ERROR_SUCCESS;
        }

        /// <summary>
        /// Indicates when the application shutdown was requested (explicitly from user prompt or internally).
        /// </summary>
        public bool ShutDownRequested { get; set; }

        /// <summary>
        /// Indicates when the initialization of application has completed.
        /// </summary>
        public bool InitCompleted { get; set; }

        /// <summary>
        /// Gets or sets the exit code for terminated processes
        /// </summary>
        public ApplicationExitCode ExitCode { get; set; }

        /// <summary>
        /// Write an error report if there has been an error, include the provided project file into the report.
        /// </summary>
        /// <remarks>NEVER EVER WRITE UI CODE WITH AN EXCEPTION HANDLER, ALWAYS MOVE THE UI CODE TO A DEDICATED METHOD SUPPORTING ERROR HANDLING. 
        /// NEVER EVER ADD AN EXCEPTION HANDLER IN AN ERROR REPRODUCTION METHOD!</remarks>
        private static void ReportError(string currentProjectPath)
        {
            // Cases: No action manager -> SaveFileAction for App log file and provided project
            //        With action manager -> SaveFileAction for App log file + actions provided for project

            try
            {
                // Initially available report action
                var fileItemsToAdd = string.IsNullOrEmpty(currentProjectPath)
                    ? new[] { TheApplication.ApplicationLogFile}
                    : new[] { TheApplication.ApplicationLogFile, currentProjectPath };

                // Report content: always the application log, plus the current project file when a
                // path is known.
                ProductReporting report;
                IReportingActionManager reportingActionManager = null;
                try
                {
                    // The reporting service may not exist yet when a crash happens early in
                    // startup; that case falls back to a plain file report.
                    reportingActionManager = TheApplication.GetService<IReportingActionManager>();
                }
                catch (Exception ex) when (ex is InvalidOperationException || ex is SyritiaComponentNotInstalledException)
                {
                    DebugLogger.WriteError(ex);
                }


                if (reportingActionManager == null)
                {
                    report = new ProductReporting(TheApplication.UserAppDataPath, fileItemsToAdd);
                }
                else
                {
                    var reportActions = new List<IReportAction>{new SaveFileAction(fileItemsToAdd)};

                    foreach (var actionProvider in reportingActionManager.Providers)
                    {
                        // Each provider is isolated so one failing provider cannot prevent the
                        // report from the others.
                        try
                        {
                            if ( actionProvider.CanProvide() )
                            {
                                reportActions.AddRange(actionProvider.Provide());
                            }
                        }
                        catch (Exception)
                        {
                            // Swallow
                        }
                    }
                 
                    report = new ProductReporting(TheApplication.UserAppDataPath, reportActions);
                }

                report.CreateReport();
            }
            catch (IOException)
            {
                //report.CreateReport() cannot succeed, because there is not enough space on hard drive.
            }
            catch (ArgumentNullException)
            {
                //report.CreateReport() cannot succeed, because there is no application log file found
            }
            catch (ArgumentException)
            {
                //if application log file did not exist, it will be created. if it cant be created,
                //an exception is thrown. because our logging mechanism should not crash at any circumstances,
                //we catch the exception here.
            }
        }

        private static void ReportError()
        {
            ReportError(TheApplication.CurrentProjectPath);
        }

        /// <summary>
        /// Called when completing the <see cref="ApplicationCore.Init"/> method.
        /// </summary>
        /// <param name="theApplicationCore">ApplicationCore that is available to catch unexpected exceptions.</param>
        public void AnnounceApplicationCore(ApplicationCore theApplicationCore)
        {
            if (theApplicationCore == null) throw new ArgumentNullException("theApplicationCore");

            if (theApplicationCore.ComponentFramework == null)
            {
                throw new InvalidOperationException("The ComponentFramework has to be initialized on the provided AFApplicationCore");
            }

            componentFramework = theApplicationCore.ComponentFramework;
            // Component framework exceptions are only routed here after this call, so failures
            // before it reach only the domain and thread handlers.
            componentFramework.UnexpectedException += ComponentFrameworkUnexpectedException;
        }

        /// <summary>
        ///     This member gets activated when user.config exception is thrown
        /// </summary>
        /// <param name="ex">Exception thrown</param>
        /// <returns>TRUE if exception from user.config has been catched, FALSE otherwise</returns>
        internal bool IsUserConfigException([NotNull] Exception ex)
        {
            // Recognised by the file name inside the exception, compared in lowercase.
            return ex is ConfigurationErrorsException configurationErrorsException
&& !string.IsNullOrWhiteSpace(configurationErrorsException.Filename)
&& configurationErrorsException.Filename.ToLowerInvariant().Contains(@"user.config");
        }

        /// <summary>
        ///   Traces the provided exception with its stack trace.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="context"> The context of the exception. E.g. "Unhandled windows thread exception" </param>
        internal void TraceException(Exception exception, string context)
        {
            if (exception != null)
                DebugLogger.WriteError(exception, context);
            else
                DebugLogger.WriteInfo("Debug", context + " no exception information");
        }

        /// <summary>
        /// Called from the Application's dispatcher.
        /// </summary>
        /// <param name="eventArgs">Arguments.</param>
        public void HandleDispatcherException(DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            DebugLogger.WriteError(eventArgs.Exception, "Unexpected Dispatcher Exception:");
            // Marked handled so the dispatcher does not rethrow; termination is then decided by
            // HandleExceptionInternal.
            eventArgs.Handled = true;
            HandleExceptionInternal(eventArgs.Exception);
        }

        /// <summary>
        ///     This member gets activated when an unspecific .NET thread throws an exception
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Arguments for thread exception</param>
        private void ApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            HandleExceptionInternal(e.Exception);
        }

        /// <summary>
        /// This member gets activated when the Syritia Component Framework throws an unexpected exception
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Arguments for the component exception</param>
        private void ComponentFrameworkUnexpectedException(object sender,
            SyritiaComponentFramework.UnexpectedExceptionEventArgs e)
        {
            var exception = e.Exception ?? new GeneralSyritiaException(e.Message);
            // A broken user.config during startup is treated as fatal: the exception is rethrown
            // to the framework after handling.
            var shutdownRequired = !InitCompleted && IsUserConfigException(exception);

            // Passes e.Exception, which may be null, rather than the substituted exception built
            // above.
            HandleExceptionInternal(e.Exception, shutdownRequired);

            if (shutdownRequired)
            {
                throw exception;
            }
        }

        /// <summary>
        /// This event is triggered when an exception needs to be handled.
        /// </summary>
        public event EventHandler<ExceptionHandlingEventArgs> HandleException;

        /// <summary>
        /// This member gets activated when an unspecific exception is thrown to the Current Domain andles the "unhandled" exceptions of the .NET Framwork
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The provided information of the thrown exception</param>
        private void CurrentDomainUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may be a non-Exception object, which then arrives here as null and
            // is traced as such.
            var ex = e.ExceptionObject as Exception;
            HandleExceptionInternal(ex);
        }

        /// <summary>
        /// Handles the internal exceptions.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="shutdownRequired">if set to <c>true</c> [shutdown required].</param>
        private void HandleExceptionInternal(Exception ex, bool shutdownRequired = false)
        {
            // Subscribers may request a report or cancel the shutdown; both flags can only be
            // switched on.
            var eh = new ExceptionHandlingEventArgs(ex) { CancelShutdown = shutdownRequired };

            HandleException?.Invoke(this, eh);

            TraceException(ex, @"AF");

            if (eh.CreateReport)
            {
                ReportError();
            }

            if (eh.CancelShutdown)
            {
                return;
            }

            // Reached unless shutdown was cancelled, and ends the process through
            // Environment.Exit.
            Terminate();
        }

        /// <summary>
        /// Terminates the process
        /// </summary>
        private void Terminate()
        {
            // Short-circuit multiple executions for debugging only
            // Should not happen in release code anyway.
            if (ShutDownRequested) return;
            // The flag makes Terminate run once; a second call returns without exiting again.
            ShutDownRequested = true;

            TheApplication.ShutDownRequested = ShutDownRequested;

            // The exit code tells whether the crash happened before or after initialization had
            // completed.
            if (InitCompleted)
            {
                ExitCode = ApplicationExitCode.ERROR_INVALID_EXCEPTION_HANDLER;
            }
            else
            {
                ExitCode = ApplicationExitCode.ERROR_INVALID_FUNCTION;
            }

            Environment.Exit((int)ExitCode);
        }

    }
}
