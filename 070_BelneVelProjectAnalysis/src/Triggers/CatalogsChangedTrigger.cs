using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Trigger that will raise trigger change tests on catalogs changed.
    /// </summary>
    public class CatalogsChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// The object store reference.
        /// </summary>
        private readonly IObjectStore objectStore;
        
        /// <summary>
        /// The call delay call.
        /// </summary>
        private Call call;

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogsChangedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store to observe.</param>
        public CatalogsChangedTrigger(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
            // Added, removed and opened catalogs all go to one handler, so any mix of them
            // restarts the same delay and ends in a single raise.
            this.objectStore.Solution.CatalogAdded += this.OnCatalogsChanged;
            this.objectStore.Solution.CatalogRemoved += this.OnCatalogsChanged;
            this.objectStore.Solution.CatalogOpened += this.OnCatalogsChanged;
            // The Call has no timer yet; its timer is created by the first After in
            // OnCatalogsChanged.
            this.call = new Call(this.RaiseChanged);
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name => "CatalogsChanged";

        /// <summary>
        /// Disposes the trigger instance.
        /// </summary>
        /// <param name="disposing"><c>True</c> if disposing; <c>false</c> otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose harmless and detaches each handler only once, so
            // the solution stops holding a reference to this trigger.
            if (!this.disposed)
            {
                this.objectStore.Solution.CatalogAdded -= this.OnCatalogsChanged;
                this.objectStore.Solution.CatalogRemoved -= this.OnCatalogsChanged;
                this.objectStore.Solution.CatalogOpened -= this.OnCatalogsChanged;
                this.disposed = true;
            }
        }

        /// <summary>
        /// Raise the catalogs changed event handler.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="catalogEventArgs">The catalog changed event arguments.</param>
        private void OnCatalogsChanged(object sender, CatalogEventArgs catalogEventArgs)
        {
            //ignore during solution open
            if (!this.objectStore.Solution.IsOpen)
            {
                // Catalog events are dropped while no solution is open, so they never start or
                // extend the delay.
                return;
            }

            // After runs only once per instance and starts a 400 ms timer. Later events only Reset
            // it, so catalog events 100 ms apart raise once, 400 ms after the last.
            if (!this.call.Initialized)
            {
                //delay call, so all catalogs have been added
                this.call.After(400);
            }
            //restart call delay time
            this.call.Reset();
        }
    }
}
