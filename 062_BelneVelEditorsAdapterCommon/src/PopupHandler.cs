namespace BelneVel.EditorsAdapter.Common
{
    using System;
    using System.Windows.Forms;

    using JetBrains.Annotations;

    /// <summary>
    /// Handles popup windows attached to a main form.
    /// </summary>
    public class PopupHandler : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PopupHandler"/> class.
        /// </summary>
        /// <param name="form">Form which contains a managed popup window.</param>
        public PopupHandler([NotNull] Form form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            this.form = form;
            // Subscribes at once, so popups close as soon as the form moves, deactivates or loses
            // focus.
            AttachEvents(true);
        }

        /// <summary>
        /// Gets notified, if form packages are may be closed.
        /// </summary>
        public event EventHandler ClosePopups;

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing"><c>True</c>, when called by Dispose(); otherwise <c>false</c>.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Unsubscribing is needed because the form holds references to this handler
                    // through its events. Without it, a handler that has been disposed could still
                    // close popups.
                    AttachEvents(false);
                }
            }

            // Repeated calls to Dispose do nothing after the first one.
            disposed = true;
        }

        /// <summary>
        /// Raises the ClosePopups event.
        /// </summary>
        protected virtual void RaiseClosePopups()
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot cause a null dereference.
            var handler = ClosePopups;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Attaches or detaches the form events.
        /// </summary>
        /// <param name="attach">Attaches when <c>true</c>; otherwise detaches the events.</param>
        private void AttachEvents(bool attach)
        {
            if (form == null)
            {
                return;
            }

            if (attach)
            {
                form.LocationChanged += OnCloseNeeded;
                form.Deactivate += OnCloseNeeded;
                form.LostFocus += OnCloseNeeded;
            }
            else
            {
                form.LocationChanged -= OnCloseNeeded;
                form.Deactivate -= OnCloseNeeded;
                form.LostFocus -= OnCloseNeeded;
            }
        }

        private void OnCloseNeeded(object sender, EventArgs e)
        {
            RaiseClosePopups();
        }

        private readonly Form form;

        #region Members

        private bool disposed;

        #endregion
    }
}
