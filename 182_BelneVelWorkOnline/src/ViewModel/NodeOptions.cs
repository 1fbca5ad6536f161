namespace BelneVel.WorkOnline.ViewModel
{
    using System.ComponentModel;

    /// <summary>
    /// The view options of the repository tree that all nodes share: whether deleted nodes are
    /// shown and whether online changes of the controller are watched.
    /// </summary>
    public class NodeOptions
    {
        private bool showDeletedNodes;

        private bool watchOnlineChanges;

        /// <summary>
        /// Raised after an option changed, with the option's name.
        /// </summary>
        public event PropertyChangedEventHandler Changed;

        /// <summary>
        /// Whether nodes of deleted files and directories are shown.
        /// </summary>
        public bool ShowDeletedNodes
        {
            get
            {
                return this.showDeletedNodes;
            }

            set
            {
                if (this.showDeletedNodes == value)
                {
                    return;
                }

                this.showDeletedNodes = value;
                this.RaiseChanged(nameof(this.ShowDeletedNodes));
            }
        }

        /// <summary>
        /// Whether changes made on the controller are watched and shown.
        /// </summary>
        public bool WatchOnlineChanges
        {
            get
            {
                return this.watchOnlineChanges;
            }

            set
            {
                if (this.watchOnlineChanges == value)
                {
                    return;
                }

                this.watchOnlineChanges = value;
                this.RaiseChanged(nameof(this.WatchOnlineChanges));
            }
        }

        private void RaiseChanged(string optionName)
        {
            this.Changed?.Invoke(this, new PropertyChangedEventArgs(optionName));
        }
    }
}
