namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>Stores data indicating whether an instance is active or not.</summary>
    public class ActiveInstanceAdapter : CanExecuteEnabledPropertyChangedNotifier
    {
        private bool isActive;
        
        /// <summary>Initializes a new instance of the <see cref="ActiveInstanceAdapter" /> class.</summary>
        /// <param name="instanceId">The instance identifier.</param>
        public ActiveInstanceAdapter(int instanceId)
        {
            // The Id is fixed at construction; only IsActive is meant to change and notify.
            this.Id = instanceId;
        }
        
        /// <summary>Gets or sets the id.</summary>
        /// <value>The id.</value>
        public int Id { get; private set; }
        
        /// <summary>Gets or sets a value indicating whether this instance is activated and loaded.</summary>
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }

            set
            {
                this.isActive = value;
                this.FirePropertyChanged(() => this.IsActive);
            }
        }
    }
}
