using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// A file to synchronize, with the checksums of its source and destination copies.
    /// </summary>
    public class SyncFile : SyncElementBase
    {
        /// <summary>
        /// Gets the type of the element: a file.
        /// </summary>
        public override ElementType Type
        {
            get { return ElementType.File; }
        }

        /// <summary>
        /// Gets or sets the checksum of the source copy.
        /// </summary>
        public string SourceChecksum { get; set; }

        /// <summary>
        /// Gets or sets the checksum of the destination copy.
        /// </summary>
        public string DestinationChecksum { get; set; }
    }
}
