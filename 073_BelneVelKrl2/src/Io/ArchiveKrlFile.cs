/*
 * Ties a file node to one zip entry, whose stream is opened for both reading and writing. After a
 * move, the node is pointed at the replacement entry instead of being recreated.
 */
using System.IO;
using System.IO.Compression;

using BelneVel.Krl2.Io.Base;

namespace BelneVel.Krl2.Io
{
    internal class ArchiveKrlFile : KrlFileBase
    {
        public ArchiveKrlFile( KrlFileSystemBase fileSystem, ArchiveKrlDirectory parent, ZipArchiveEntry entry )
            : base( fileSystem, parent, entry.Name )
        {
            Entry = entry;
        }

        public ZipArchiveEntry Entry { get; private set; }

        public override Stream OpenRead()
        {
            return Entry.Open();
        }
        public override Stream OpenWrite()
        {
            Stream zipStream = Entry.Open();
            // Truncating first makes written bytes replace the old content rather than overlay it;
            // the wrapper is given a callback that raises the file-changed event.
            zipStream.SetLength( 0 );

            return new StreamWrapper( zipStream, () => RaiseFileChanged() );
        }

        internal void Update( ArchiveKrlDirectory parent, ZipArchiveEntry newEntry )
        {
            Entry = newEntry;
            Update( parent, Entry.Name );
        }
    }
}
