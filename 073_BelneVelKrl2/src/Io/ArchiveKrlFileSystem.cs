/*
 * Exposes a zip archive as a KRL file system whose directory tree is built once from the archive's
 * entries at construction. Each create, delete or move passed down by the base class is cast to
 * the archive types. It is then applied to both the in-memory dictionaries and the archive's
 * entries, and ends by raising the matching event. The archive is disposed with this object unless
 * leaveOpen was given as true.
 */
using System;
using System.IO;
using System.IO.Compression;

using BelneVel.Krl2.Io.Base;

namespace BelneVel.Krl2.Io
{
    public class ArchiveKrlFileSystem : KrlFileSystemBase
    {
        /// <summary>
        /// True means DisposeInternal leaves the archive undisposed.
        /// </summary>
        private readonly bool leaveOpen;

        /// <summary>
        /// The ZipArchive is always owned and disposed by this object; leaveOpen only decides
        /// whether disposing the archive also closes the stream.
        /// </summary>
        public ArchiveKrlFileSystem( Stream archiveStream, ZipArchiveMode mode, bool leaveOpen )
            : this( new ZipArchive( archiveStream, mode, leaveOpen ), false )
        {
        }
        public ArchiveKrlFileSystem( string id, Stream archiveStream, ZipArchiveMode mode, bool leaveOpen )
            : this( id, new ZipArchive( archiveStream, mode, leaveOpen ), false )
        {
        }
        public ArchiveKrlFileSystem( ZipArchive archive )
            : this( archive, false )
        {
        }
        /// <summary>
        /// Without an id, a new GUID string is used.
        /// </summary>
        public ArchiveKrlFileSystem( ZipArchive archive, bool leaveOpen )
            : this( Guid.NewGuid().ToString(), archive, leaveOpen )
        {
        }
        public ArchiveKrlFileSystem( string id, ZipArchive archive )
            : this( id, archive, false )
        {
        }
        public ArchiveKrlFileSystem( string id, ZipArchive archive, bool leaveOpen )
            : base( id )
        {
            this.leaveOpen = leaveOpen;
            this.Archive = archive ?? throw new ArgumentNullException( nameof( archive ) );

            // The root reads the archive's entries now, so the tree holds the entries present at
            // this point.
            Root = new ArchiveKrlDirectory( this, Archive );
        }

        public override IKrlDirectory Root { get; }
        public ZipArchive Archive { get; }

        protected override void DisposeInternal( bool disposing )
        {
            if( !leaveOpen )
                Archive.Dispose();
        }
        protected override void DeleteDirectoryInternal( KrlDirectoryBase directory )
        {
            DeleteDirectory( (ArchiveKrlDirectory)directory );
        }
        protected override KrlDirectoryBase CreateSubdirectoryInternal( KrlDirectoryBase parent, string name )
        {
            return CreateSubdirectory( (ArchiveKrlDirectory)parent, name );
        }
        protected override KrlFileBase CreateFileInternal( KrlDirectoryBase parent, string name )
        {
            return CreateFile( (ArchiveKrlDirectory)parent, name );
        }
        protected override void DeleteFileInternal( KrlFileBase file )
        {
            DeleteFile( (ArchiveKrlFile)file );
        }
        protected override void MoveFileInternal( KrlFileBase file, KrlDirectoryBase destinationDir, string newName )
        {
            MoveFile( (ArchiveKrlFile)file, (ArchiveKrlDirectory)destinationDir, newName );
        }

        private void DeleteDirectory( ArchiveKrlDirectory directory )
        {
            // The root has no parent and is never removed.
            if( directory.Parent != null )
            {
                directory.Parent.DirectoriesDictionary.Remove( directory.Name );

                // Only a directory with its own "name/" entry has one; folders known only from
                // file paths give null here.
                ZipArchiveEntry dirEntry = Archive.GetEntry( directory.ArchivePath );
                if( dirEntry != null )
                    dirEntry.Delete();

                RaiseDirectoryDeleted( directory );
            }
        }
        private ArchiveKrlDirectory CreateSubdirectory( ArchiveKrlDirectory parent, string name )
        {
            ArchiveKrlDirectory subDir = new ArchiveKrlDirectory( this, parent, name );

            // Writes an explicit entry such as "R1/New/" so that an empty folder exists in the
            // archive.
            Archive.CreateEntry( subDir.ArchivePath );

            parent.DirectoriesDictionary.Add( subDir.Name, subDir );
            RaiseDirectoryCreated( subDir );
            return subDir;
        }
        private ArchiveKrlFile CreateFile( ArchiveKrlDirectory parent, string name )
        {
            // At the root ArchivePath is empty, so a file named "a.src" gets the entry name
            // "a.src".
            ZipArchiveEntry entry = Archive.CreateEntry( parent.ArchivePath + name );
            ArchiveKrlFile file = new ArchiveKrlFile( this, parent, entry );

            parent.FilesDictionary.Add( file.Name, file );
            RaiseFileCreated( file );
            return file;
        }
        private void DeleteFile( ArchiveKrlFile file )
        {
            file.Parent.FilesDictionary.Remove( file.Name );
            file.Entry.Delete();

            RaiseFileDeleted( file );
        }
        private void MoveFile( ArchiveKrlFile file, ArchiveKrlDirectory destinationDir, string newName )
        {
            // Captured before Update changes the name and parent, for the moved event.
            string oldPath = file.FullPath;

            // Removed under the old name now, because Update below changes the key.
            file.Parent.FilesDictionary.Remove( file.Name );

            // ZipArchiveEntry has no rename, so the content is copied into a new entry at the
            // target path and the old entry is deleted.
            ZipArchiveEntry newEntry = Archive.CreateEntry( destinationDir.ArchivePath + newName );
            using( Stream source = file.Entry.Open() )
            using( Stream dest = newEntry.Open() )
                source.CopyTo( dest );

            file.Entry.Delete();

            // The same file object is kept, so anyone holding it sees the new location.
            file.Update( destinationDir, newEntry );
            destinationDir.FilesDictionary.Add( file.Name, file );
            RaiseFileMoved( file, oldPath );
        }
    }
}
