using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// A directory to synchronize.
    /// </summary>
    public class SyncDirectory : SyncElementBase
    {
        /// <summary>
        /// Gets the type of the element: a directory.
        /// </summary>
        public override ElementType Type
        {
            get { return ElementType.Directory; }
        }
    }
}
