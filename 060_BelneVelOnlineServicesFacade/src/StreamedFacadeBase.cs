using System;
using System.ComponentModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Base class for facades that have a target and can report download progress
    /// </summary>
    /// <typeparam name="T">The type of service.</typeparam>
    public abstract class StreamedFacadeBase<T> : FacadeBase<T>
        where T : class
    {
        /// <summary>
        /// Occurs when data progress has changed.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamedFacadeBase"/> class.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="credentialProvider">The credential provider.</param>
        protected StreamedFacadeBase(DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
        }


        /// <summary>
        /// Leaves the target and credential provider unset for derived classes that supply them
        /// otherwise.
        /// </summary>
        protected StreamedFacadeBase()
            
        {
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="FacadeBase{T}"/> is reclaimed by garbage collection.
        /// </summary>
        ~StreamedFacadeBase()
        {
            // From the finalizer only unmanaged cleanup may run, hence false.
            Dispose(false);
        }


        /// <summary>
        /// Fires the progress changed.
        /// </summary>
        /// <param name="e">The <see cref="StreamWithProgress.ProgressChangedEventArgs"/> instance containing the event data.</param>
        protected void FireProgressChanged(StreamWithProgress.ProgressChangedEventArgs e)
        {
            // Exceptions from subscribers are logged and swallowed so a faulty handler cannot
            // break the transfer.
            try
            {
                ProgressChanged?.Invoke(this, e);
            }
            catch (Exception exception)
            {
                OnlineLogger.WriteException(exception);
            }
        }

        /// <summary>
        /// Gets the proxy settings.
        /// </summary>
        /// <returns>ProxySettings.</returns>
        protected override ProxySettings GetProxySettings()
        {
            return ProxySettings.ForStreaming();
        }

        protected void StreamWithProgressProgressChanged(object sender,
            StreamWithProgress.ProgressChangedEventArgs e)
        {
            // Locking on this serializes notifications; other code locking this instance would
            // also block them.
            lock (this) // to make sure the notifications are sent in the correct order
            {
                // The final 100% or canceled notification is still delivered before the handler
                // detaches itself.
                FireProgressChanged(e);

                // Remove Callback when 100% progress was reached or progress is canceled
                if (e.ProgressPercentage >= 100 || e.Canceled)
                {
                    ((StreamWithProgress) sender).ProgressChanged -= StreamWithProgressProgressChanged;
                }
            }
        }
    }
}
