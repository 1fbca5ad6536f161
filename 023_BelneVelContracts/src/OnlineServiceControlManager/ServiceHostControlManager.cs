namespace BelneVel.Contracts.OnlineServiceControlManager
{
    using System;
    using System.ComponentModel;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Represents the implementation of the service host control manager interface.
    /// </summary>
    public abstract class ServiceHostControlManager : IComponent, IDisposable, IServiceHostControlManager, IServiceProvider
    {
        #region Constructors and Destructors

        /// <summary>
        /// Finalizes an instance of the <see cref="ServiceHostControlManager"/> class.
        /// </summary>
        ~ServiceHostControlManager()
        {
            // The finalizer passes false, so Stop is never called from the finalizer thread. Only
            // the flag and the Disposed event are handled on this path.
            this.Dispose(false);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the component is disposed by a call to the <see cref="Dispose()">Dispose</see> method.
        /// </summary>
        public event EventHandler Disposed;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="T:System.ComponentModel.ISite">ISite</see> associated with the <see cref="T:System.ComponentModel.IComponent">IComponent</see>.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Gets a value indicating whether is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #endregion

        /// <summary>
        /// The X 509 Certificate which use the control manager to open a service.
        /// </summary>
        public X509Certificate2 Certificate { get; set; }

        #region Public Methods and Operators

        /// <summary>
        /// Opens the service.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Closes the service.
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // After an explicit dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns an object that represents a service provided by the <see cref="T:System.ComponentModel.IComponent">IComponent</see> or by its <see cref="P:System.ComponentModel.IComponent.Container">Container</see>.
        /// </summary>
        /// <param name="serviceType">The type of service to retrieve.</param>
        public object GetService(Type serviceType)
        {
            // This instance answers requests for IServiceHostControlManager. Any other service
            // type requires Site to be set.
            if (serviceType == typeof(IServiceHostControlManager))
            {
                return this;
            }
            return this.Site.GetService(serviceType);
        }

        #endregion

        #region Methods

        private void Dispose(bool disposing)
        {
            // Repeated calls return here, so Stop runs at most once.
            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                if (disposing)
                {
                    this.Stop();
                }
            }
            finally
            {
                // Set in finally, so a Stop that throws still marks the instance disposed and is
                // not retried. The exception then propagates, and Disposed is not raised.
                this.IsDisposed = true;
            }

            if (this.Disposed != null)
            {
                // Handler exceptions are swallowed, so a subscriber cannot make disposal fail.
                try
                {
                    this.Disposed(this, EventArgs.Empty);
                }
                catch
                {
                }
            }
        }

        #endregion
    }
}
