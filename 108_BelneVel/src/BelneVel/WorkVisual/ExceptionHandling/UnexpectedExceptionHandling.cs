namespace BelneVel.WorkVisual.ExceptionHandling
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Syritia.Components;
    using CoreUtil.Logging;
    using Application = System.Windows.Forms.Application;
    using Form = System.Windows.Forms.Form;
    using ThreadExceptionEventArgs = System.Threading.ThreadExceptionEventArgs;

    /// <summary>
    ///     This routine do the unhandled exception handling
    /// </summary>
    public class UnexpectedExceptionHandling
    {
        /// <summary>
        ///     AF component framework
        /// </summary>
        private SyritiaComponentFramework componentFramework;

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="UnexpectedExceptionHandling" />
        ///      class.
        /// </summary>
        public UnexpectedExceptionHandling()
        {
            // Both hooks are attached in the constructor, so exceptions are caught only after this
            // object exists.
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
            Application.ThreadException += this.Application_ThreadException;

            // Touch the configuration system once so that it is initialized before it is needed.
            ConfigurationManager.GetSection("DoesNotExist");
        }

        /// <summary>
        ///     Gets or sets a value indicating whether {app} will perform an immediate shutdown
        ///     as convenience for the user.
        /// </summary>
        public bool ShutDownRequested { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the application has completed the entire function
        ///     initialization process. Until that point, there may be no valid dialog root
        ///     or message log object to work with.
        /// </summary>
        public bool InitCompleted { get; set; }

        /// <summary>
        /// Announces the component framework.
        /// </summary>
        /// <param name="theComponentFramework">
        /// The component framework.
        /// </param>
        public void AnnounceComponentFramework(SyritiaComponentFramework theComponentFramework)
        {
            this.componentFramework = theComponentFramework;
            // Only one framework should be announced; a second call would leave the handler
            // attached to the earlier one as well.
            this.componentFramework.UnexpectedException +=
                this.ComponentFrameworkUnexpectedException;
        }

        /// <summary>
        /// Handles the UnhandledException event of the CurrentDomain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The exception object is not always a managed exception, so it is cast with "as" and
            // null checked.
            Exception except = e.ExceptionObject as Exception;

            // any .Net exception?
            if (except != null)
            {
                // yes, then log it
                DebugLogger.WriteError(except, "Unexpected Domain Exception:");
            }
            else
            {
                // native C++ exception. It can be everything (access violation, stack overflow,
                // buffer overrun etc.)
                Trace.WriteLine("Unexpected Native Exception:");
                Trace.WriteLine(e.ExceptionObject.ToString());

                Trace.WriteLine("Loaded Assemblies:");
                // The module list is written out to help trace which native library failed.
                foreach (ProcessModule module in Process.GetCurrentProcess().Modules)
                {
                    Trace.WriteLine(module.FileName);
                }
            }

            // this exception is a failurre: Th application must shut down
            this.ShowDialog(true, e.ExceptionObject, null);
        }

        /// <summary>
        /// Handles the ThreadException event of the Application control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Threading.ThreadExceptionEventArgs"/> instance containing the event data.</param>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            DebugLogger.WriteError(e.Exception, "Unexpected Thread Exception:");

            // this exception not necessary leads into a instable application: We give the user choice
            this.ShowDialog(false, e.Exception, null);
        }

        /// <summary>
        /// Handles the UnexpectedException event of the component framework.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Syritia.Components.SyritiaComponentFramework.UnexpectedExceptionEventArgs"/> instance containing the event data.</param>
        private void ComponentFrameworkUnexpectedException(
            object sender, SyritiaComponentFramework.UnexpectedExceptionEventArgs e)
        {
            DebugLogger.WriteError(e.Exception, "Unexpected Framework Exception:");

            // this exception not necessary leads into a instable application: We give the user choice
            this.ShowDialog(false, e.Exception, e.Message);
        }

        /// <summary>
        /// Shows it as message box with user choice to shut down.
        /// </summary>
        /// <param name="willTerminate">if set to <c>true</c> the application will terminate.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        private void ShowDialog(bool willTerminate, object exception, string message)
        {
            // already invoked (multiple invokation via multiple app domains)?
            if (this.ShutDownRequested)
            {
                // shut it up (one dialog is enough)
                return;
            }

            // Find topmost window (to get the message box modal and take place on the top screen)
            Form topForm = null;
            foreach (Form currentForm in Application.OpenForms)
            {
                // The last top-most open form wins; if none is top-most the box is shown without
                // an owner.
                if (currentForm.TopMost)
                {
                    topForm = currentForm;
                }
            }

            // No message given?
            if (message == null)
            {
                Exception realException = exception as Exception;

                // A non-exception object, as from native code, gets a fixed text because it has no
                // message.
                message = realException != null ? realException.Message : "Native exception occured.";
            }

            // Domain-level exceptions always terminate, so only OK is offered; the flag stops
            // further dialogs while the process ends.
            if (willTerminate)
            {
                // We cant resume and going to shut down
                MessageBox.Show(
                    topForm,
                    "Unhandled Exception. The application will shut down.\n\n" + message,
                    "Internal Error",
                    MessageBoxButtons.OK);
                this.ShutDownRequested = true;
                return;
            }

            // Do you want to go on?
            if (DialogResult.Yes
                == MessageBox.Show(
                    topForm,
                    "Unhandled Exception. Shutdown?\n\n" + message,
                    "Internal Error",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Hand))
            {
                // Yes, graceful shutdown
                DebugLogger.Write(
                    new LogEntry(
                        "User chose to shut down.",
                        "General",
                        0,
                        0,
                        TraceEventType.Stop,
                        "End",
                        (IDictionary<string, object>)null));

                // set shutdown indicator
                this.ShutDownRequested = true;

                // and perform it
                if (this.InitCompleted)
                {
                    // WinForms message handler exists and is running => shutdown it up
                    Application.Exit();
                }
                else
                {
                    // message handler not yet started: Drop the bomb
                    Environment.Exit(-1);
                }
            }

            // else: Ignore it (but the application state could be wrong)
        }
    }
}
