namespace BelneVel.ProjectMerge.UI
{
    /// <summary>
    /// The merge prepare control.
    /// </summary>
    public partial class MergePrepare
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MergePrepare" /> class.
        /// </summary>
        public MergePrepare()
        {
            // Holds only a static progress text, shown while projects are fetched.
            this.InitializeComponent();
        }
    }
}
