namespace BelneVel.WorkOnline.Repository
{
    using System.Diagnostics.CodeAnalysis;

    using BelneVel.WorkOnline.Contracts;

    /// <summary>
    /// Event arguments for directory changed event.
    /// </summary>
    public class DirectoryChangedEventArgs : RepositoryChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryChangedEventArgs"/> class.
        /// </summary>
        /// <param name="directory"></param>
        public DirectoryChangedEventArgs(IDirectory directory) 
            : base(directory)
        {
            // Kept as IDirectory alongside the base constructor, so callers get the typed
            // directory without a cast.
            this.Directory = directory;
        }

        /// <summary>
        /// Changed directory.
        /// </summary>
        public IDirectory Directory { get; private set; }

        /// <summary>
        /// True if change is a change to an exchangable workobject mirror.
        /// Repository updates are not effected by changes to mirrors.
        /// </summary>
        public bool IsMirror { get; internal set; }
    }
}
