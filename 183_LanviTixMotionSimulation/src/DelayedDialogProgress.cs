using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using LanviTix.Progress;

namespace LanviTix.MotionSimulation
{
    /// <summary>
    ///     Displays a modal progress dialog when the operation takes too long on a background thread.
    /// </summary>
    internal class DelayedDialogProgress : ProgressReporterBase, IDisposable
    {
        /// <summary>
        /// Owned by this instance and created on the dispatcher thread, so closing it must also go
        /// through the dispatcher.
        /// </summary>
        private readonly ProgressDialog dialog;
        private readonly Dispatcher dispatcher;
        private readonly object sync;
        private bool disposed;
        /// <summary>
        /// Both flags are read and written only under sync, so the delayed show and Dispose agree
        /// on whether the dialog ever appeared.
        /// </summary>
        private bool isDialogRequired;
        private bool isDialogShown;

        public DelayedDialogProgress(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            isDialogShown = false;
            // Starts true so the timer shows the dialog unless Dispose runs first and clears it.
            isDialogRequired = true;
            sync = new object();

            // create dialog on UI thread
            dialog = dispatcher.Invoke(CreateDialog);

            // show the dialog after 1 second if it is still required
            Task.Delay(1000).ContinueWith(_ => dispatcher.InvokeAsync(ShowDialog, DispatcherPriority.DataBind));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override void Report(ProgressData value)
        {
            dialog.Report(value);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                // Captured inside the lock so the close-or-dispose choice below matches the state
                // ShowDialog saw.
                bool wasDialogShown;

                lock (sync)
                {
                    // do not show dialog when it was not already shown
                    isDialogRequired = false;
                    wasDialogShown = isDialogShown;
                }

                if (wasDialogShown)
                {
                    // close dialog when it was already shown
                    dispatcher.Invoke(() =>
                    {
                        dialog.Close();
                        dialog.Dispose();
                    });
                }
                else
                {
                    // dispose dialog only if it was not shown
                    dialog.Dispose();
                }
            }

            // Set even when called with disposing false, so a later Dispose(true) does nothing.
            disposed = true;
        }

        private static ProgressDialog CreateDialog()
        {
            var dialog = ProgressDialog.Progress()
                .WithDescription(ObjectStoreMagic.Properties.Resources.GenerateCode)
                .WithStatusInformation();

            return dialog;
        }

        private void ShowDialog()
        {
            bool isDialogShowRequired;

            lock (sync)
            {
                // If Dispose already ran, the dialog is never shown, which keeps short operations
                // free of a flashing window.
                isDialogShowRequired = isDialogRequired;
                if (isDialogShowRequired)
                {
                    isDialogShown = true;
                }
            }

            if (!isDialogShowRequired)
            {
                return;
            }

            // ShowDialog blocks the dispatcher call until Close is invoked from Dispose.
            dialog.ShowDialog();
        }
    }
}
