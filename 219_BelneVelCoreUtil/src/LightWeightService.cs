namespace BelneVel.CoreUtil
{
    using System;

    /// <summary>
    /// Base of small services that resolve their collaborators from a service provider and
    /// release their resources once, in <see cref="OnDisposing"/>.
    /// </summary>
    public abstract class LightWeightService : IDisposable
    {
        private bool disposed;

        protected LightWeightService()
        {
        }

        protected LightWeightService(IServiceProvider serviceProvider)
        {
            this.ServiceProvider = serviceProvider;
        }

        protected IServiceProvider ServiceProvider { get; private set; }

        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
            this.OnDisposing();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called once by <see cref="Dispose"/>; overrides call the base.
        /// </summary>
        protected virtual void OnDisposing()
        {
        }
    }
}
