namespace BelneVel.EditorsAdapter.Mediators
{
    using CoreUtil.Logging;

    /// <summary>
    /// A mediator between two services.
    /// </summary>
    public abstract class ServiceEventMediator
    {
        private IOutputWindow traceLogger;

        /// <summary>
        /// Gets an <see cref="IOutputWindow" /> instance for debugging purpose.
        /// </summary>
        /// <value>An <see cref="IOutputWindow" /> instance.</value>
        public IOutputWindow TraceLogger => this.traceLogger ?? (this.traceLogger = OutputWindow.GetInstance("BelneVel.EditorsAdapter"));

        /// <summary>
        /// Run the mediator.
        /// </summary>
        public ServiceEventMediator Run()
        {
            // Event subscriptions are made here rather than in the constructor, so a mediator has
            // no effect until Run is called.
            this.OnRun();
            this.TraceLogger.Debug(@"[{0}] was started", this.GetType().Name);
            return this;
        }

        /// <summary>
        /// Is run when the target is ready.
        /// </summary>
        protected abstract void OnRun();
    }
}
