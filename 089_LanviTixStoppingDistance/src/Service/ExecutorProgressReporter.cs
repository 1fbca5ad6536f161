namespace LanviTix.StoppingDistance.Service
{
    using System;
    using System.Windows;
    using System.Windows.Threading;
    using LanviTix.Progress;
    using TelveVo.Create3D;

    /// <summary>
    ///     progress reporting besides execution of the command
    /// </summary>
    public class ExecutorProgressReporter : ProgressReporterBase, IDisposable
    {
        /// <summary>
        ///     dialog to view progress
        /// </summary>
        private readonly ProgressDialog dialog;

        /// <summary>
        ///     Dispatcher submits asynchronous work to the UI thread
        /// </summary>
        private readonly Dispatcher dispatcher;

        // Synchronizes shared field access from the main thread and the dialog thread.
        private readonly object sync;

        /// <summary>
        ///     dispose dialog box
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Cleared by Dispose; ShowDialog checks it so a dialog is never opened after the reporter
        /// has been disposed.
        /// </summary>
        private bool isDialogRequired;

        /// <summary>
        /// Tells Dispose whether the dialog must be closed on the UI thread or only disposed.
        /// </summary>
        private bool isDialogShown;

        /// <summary>
        ///     Initializes a new instance of the ExecutorProgressReporter class
        /// </summary>
        /// <param name="dispatcher">
        ///     Dispatcher submits asynchronous work to the UI thread
        /// </param>
        public ExecutorProgressReporter(Dispatcher dispatcher)
        {
            // The null check throws first, so the null-conditional calls below always run with a
            // dispatcher.
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            this.isDialogShown = false;
            this.isDialogRequired = true;
            this.sync = new object();

            // Invoke creates the dialog on the dispatcher thread and waits for it; the result is
            // null when no main window dispatcher exists.
            this.dialog = dispatcher?.Invoke<ProgressDialog>(CreateDialog);

            // Showing is queued rather than invoked directly, because ShowDialog blocks until the
            // dialog closes and would otherwise stall this constructor.
            dispatcher?.InvokeAsync(this.ShowDialog, DispatcherPriority.DataBind);
        }

        /// <summary>
        ///     Dispose progress dialog
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Report error or information about every step
        /// </summary>
        /// <param name="value">Contain value to be reported</param>
        public override void Report(ProgressData value)
        {
            // Report must only be called when a dialog was created, since the dialog field can be
            // null.
            this.dialog.Report(value);

            // flow of the program is synchronous
            // DoEvents enables application message queue (UI updates)
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        ///     Dispose the unmanaged resource (dialog box)
        /// </summary>
        /// <param name="disposing">bool value</param>
        protected virtual void Dispose(bool disposing)
        {
            // Runs only on the first explicit dispose; the flag is then set even when disposing is
            // false.
            if (!this.disposed && disposing)
            {
                bool shown;
                // Clearing the flag and reading the shown state under the lock means ShowDialog
                // either shows the dialog before this point, and Dispose closes it, or sees the
                // flag cleared and never shows it.
                lock (this.sync)
                {
                    this.isDialogRequired = false;
                    shown = this.isDialogShown;
                }

                if (shown)
                {
                    // Close and Dispose are marshalled to the UI thread that owns the shown
                    // dialog, and Invoke waits until both have run.
                    this.dispatcher.Invoke(() =>
                    {
                        this.dialog.Close();
                        this.dialog.Dispose();
                    });
                }
                else
                {
                    this.dialog?.Dispose();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        ///     Create progress dialog
        /// </summary>
        /// <returns>dialog box with atributes</returns>
        private static ProgressDialog CreateDialog()
        {
            // Without a main window dispatcher no dialog is created, and a null dialog is
            // returned.
            if(WpfApplication.MainWindow?.Dispatcher == null)
            {
                return null;
            }

            ProgressDialog dialog = ProgressDialog.Progress()
                ?.WithDescription(Properties.Resources.SilentSimulation)
                ?.WithStatusInformation();
            return dialog;
        }

        /// <summary>
        ///     Show the dialog box
        /// </summary>
        private void ShowDialog()
        {
            bool required;
            // The check and the shown mark happen under one lock so they cannot interleave with
            // Dispose.
            lock (this.sync)
            {
                required = this.isDialogRequired && this.dialog != null;
                if (required)
                {
                    this.isDialogShown = true;
                }
            }

            if (required)
            {
                this.dialog.ShowDialog();
            }
        }
    }
}
