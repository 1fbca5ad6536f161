namespace BelneVel.WorkOnline.ViewModel
{
    using BelneVel.CoreUtil.Windows;
    using BelneVel.WorkOnline.Synchronization;

    /// <summary>
    /// The conflict of one synchronization item, shown below the item; the user solves it by
    /// overwriting (Solve = true) or skipping (Solve = false).
    /// </summary>
    public class SynchronizeItemConflictViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizeItemConflictViewModel"/> class.
        /// </summary>
        /// <param name="conflict">The conflict from the core.</param>
        /// <param name="item">The item that has the conflict.</param>
        public SynchronizeItemConflictViewModel(SyncConflict conflict, SyncItemViewModel item)
        {
            this.Conflict = conflict;
            this.Item = item;
        }

        /// <summary>
        /// Gets the conflict from the core.
        /// </summary>
        public SyncConflict Conflict { get; private set; }

        /// <summary>
        /// Gets the description of the conflict.
        /// </summary>
        public string Description => this.Conflict.LocalizedDescription;

        /// <summary>
        /// Gets the item that has the conflict.
        /// </summary>
        public SyncItemViewModel Item { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the conflict is shown to the user (silent ones are not).
        /// </summary>
        public bool Visible => !this.Conflict.Silent;

        /// <summary>
        /// Gets the command that compares the item's two versions, as the dialog's owner creates it.
        /// </summary>
        public System.Windows.Input.ICommand DiffCommand => this.Item.Parent?.CreateDiffConflictCommand?.Invoke(this.Item.Parent, this.Item.TargetPath);

        /// <summary>
        /// Gets the command that merges the item's two versions, as the dialog's owner creates it.
        /// </summary>
        public System.Windows.Input.ICommand MergeCommand => this.Item.Parent?.CreateMergeConflictCommand?.Invoke(this.Item.Parent, this.Item.TargetPath);

        /// <summary>
        /// Gets a value indicating whether the conflict still waits for the user's decision;
        /// silent conflicts never wait.
        /// </summary>
        public bool IsUnsolved => !this.Conflict.Silent && this.Conflict.Solve == null;

        /// <summary>
        /// Gets or sets the user's decision: overwrite (true) or skip (false).
        /// </summary>
        public bool? Solve
        {
            get
            {
                return this.Conflict.Solve;
            }

            set
            {
                if (value == true && !this.Conflict.IsSolvable)
                {
                    return;
                }

                if (this.Conflict.Solve != value)
                {
                    this.Conflict.Solve = value;
                    this.FirePropertyChanged("Solve");
                    this.FirePropertyChanged("IsUnsolved");
                }
            }
        }
    }
}
