/*
 * Fluent setters for a ProgressDialog. Each checks the dialog for null, changes it in place and
 * returns the same instance for chaining, using setters that are internal to this assembly.
 */
using System;
using System.Threading;

namespace LanviTix.Progress
{
    public static class ProgressDialogExtensions
    {
        public static ProgressDialog WithCancellationToken(
            this ProgressDialog progressDialog, CancellationTokenSource cancellationTokenSource)
        {
            if (progressDialog == null) {
                throw new ArgumentNullException("progressDialog");
            }

            if (cancellationTokenSource == null) {
                throw new ArgumentNullException("cancellationTokenSource");
            }

            // Token and command are replaced together from one source, so IsCancellable and the
            // cancel button refer to the same cancellation.
            progressDialog.CancellationToken = cancellationTokenSource.Token;
            progressDialog.CancelCommand     = new CancelCommand(cancellationTokenSource);
            return progressDialog;
        }

        public static ProgressDialog WithDescription(this ProgressDialog progressDialog, string progressDescription)
        {
            if (progressDialog == null) {
                throw new ArgumentNullException("progressDialog");
            }

            progressDialog.Description         = progressDescription;
            // Setting both makes later titled reports append to the new text rather than to the
            // one from the options.
            progressDialog.OriginalDescription = progressDescription;
            return progressDialog;
        }

        public static ProgressDialog WithCancelDescription(this ProgressDialog progressDialog, string cancelDescription)
        {
            if (progressDialog == null) {
                throw new ArgumentNullException("progressDialog");
            }

            progressDialog.CancelDescription = cancelDescription;
            return progressDialog;
        }

        public static ProgressDialog WithStatusInformation(this ProgressDialog progressDialog)
        {
            if (progressDialog == null) {
                throw new ArgumentNullException("progressDialog");
            }

            // Status information can only be switched on here, never off.
            progressDialog.HasStatusInformation = true;
            return progressDialog;
        }
    }
}
