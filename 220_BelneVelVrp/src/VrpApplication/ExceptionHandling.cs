using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using BelneVel.Common.Tracing;
using Syritia.Components;

namespace BelneVel.Vrp.VrpApplication
{
    /// <summary>
    /// Handles exceptions no one else caught: traces them, shows them to the user and shuts the
    /// application down when one is fatal (<see cref="ApplicationExitCode.UnrecoverableProblem"/>).
    /// </summary>
    public class ExceptionHandling
    {
        private readonly PrettyTraceSource trace;

        private Application application;

        private SyritiaComponentFramework componentFramework;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionHandling"/> class; it traces to the
        /// application trace source, so that source must exist already.
        /// </summary>
        public ExceptionHandling()
        {
            this.trace = TraceSourceFactory.GetSource(PredefinedTraceSource.Application);
            AppDomain.CurrentDomain.UnhandledException += this.OnDomainUnhandledException;
        }

        /// <summary>
        /// Raised before the exception dialog is shown; a handler may cancel the dialog.
        /// </summary>
        public event EventHandler<ExceptionDialogShowingEventArgs> ExceptionDialogShowing;

        /// <summary>
        /// Raised after the exception dialog was closed.
        /// </summary>
        public event EventHandler<ExceptionDialogShownEventArgs> ExceptionDialogShown;

        /// <summary>
        /// Gets whether a fatal exception has asked the application to shut down.
        /// </summary>
        public bool ShutdownInvoked { get; private set; }

        /// <summary>
        /// Shows an exception to the user (used before an <see cref="ExceptionHandling"/> exists).
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="recoverable">Whether the program goes on after it.</param>
        public static void ShowExceptionDialog(Exception exception, bool recoverable)
        {
            MessageBox.Show(
                exception.ToString(),
                recoverable ? "VirtualRemotePendant - Error" : "VirtualRemotePendant - Fatal error",
                MessageBoxButton.OK,
                recoverable ? MessageBoxImage.Warning : MessageBoxImage.Error);
        }

        /// <summary>
        /// Hands the exceptions of the application's dispatcher to this handler.
        /// </summary>
        public void AnnounceApplicationInstance(Application app)
        {
            this.application = app;
            app.DispatcherUnhandledException += this.OnDispatcherUnhandledException;
        }

        /// <summary>
        /// Remembers the component framework the handled exceptions occur in.
        /// </summary>
        public void AnnounceComponentFramework(SyritiaComponentFramework framework)
        {
            this.componentFramework = framework;
        }

        /// <summary>
        /// Traces the exception and shows it; a fatal one (not <paramref name="recoverable"/>) shuts
        /// the application down.
        /// </summary>
        public void HandleException(Exception exception, bool recoverable)
        {
            this.trace.WriteLine(
                recoverable ? TraceEventType.Warning : TraceEventType.Critical,
                "Unhandled exception: {0}",
                exception);

            var showing = new ExceptionDialogShowingEventArgs(exception);
            this.ExceptionDialogShowing?.Invoke(this, showing);
            if (!showing.Cancel)
            {
                ShowExceptionDialog(exception, recoverable);
                this.ExceptionDialogShown?.Invoke(this, new ExceptionDialogShownEventArgs(exception));
            }

            if (!recoverable && !this.ShutdownInvoked)
            {
                this.ShutdownInvoked = true;
                if (this.application != null && this.application.Dispatcher.CheckAccess())
                {
                    this.application.Shutdown((int)ApplicationExitCode.UnrecoverableProblem);
                }
            }
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            this.HandleException(e.Exception, false);
        }

        private void OnDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = e.ExceptionObject as Exception ?? new Exception(Convert.ToString(e.ExceptionObject));
            this.HandleException(exception, !e.IsTerminating);
        }
    }
}
