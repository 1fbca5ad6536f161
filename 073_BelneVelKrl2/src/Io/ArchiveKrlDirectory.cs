/*
 * Builds an in-memory directory tree from a zip archive's entry list and gives each node the path
 * prefix under which its entries sit in the archive. The root constructor walks every entry once.
 * Directory entries and the folder parts of file paths both go through InitDirectory, which
 * creates missing nodes on the way. Each file entry becomes an ArchiveKrlFile in its folder.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;

using BelneVel.Krl2.Io.Base;

namespace BelneVel.Krl2.Io
{
    internal class ArchiveKrlDirectory : KrlDirectoryBase
    {
        /// <summary>
        /// Kept typed, next to the base parent, so that ArchivePath can recurse through archive
        /// directories.
        /// </summary>
        private readonly ArchiveKrlDirectory parent;
        public ArchiveKrlDirectory( KrlFileSystemBase fileSystem, ArchiveKrlDirectory parent, string name )
            : base( fileSystem, parent, name )
        {
            this.parent = parent;
        }
        public ArchiveKrlDirectory( ArchiveKrlFileSystem fileSystem, ZipArchive archive )
            : base( fileSystem, null, "KRC:" )
        {
            this.parent = null;

            InitFromArchive( archive );
        }

        /// <summary>
        /// The root gives an empty string, so its children get prefixes such as "R1/" and then
        /// "R1/Program/", which match zip entry names.
        /// </summary>
        public string ArchivePath { get { return (parent != null) ? (parent.ArchivePath + Name + "/") : string.Empty; } }

        private void InitFromArchive( ZipArchive archive )
        {
            foreach( ZipArchiveEntry entry in archive.Entries )
            {
                if( entry.FullName.EndsWith( "/" ) || entry.FullName.EndsWith( "\\" ) )
                    InitDirectory( entry.FullName.Split( new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries ) );
                else
                {
                    // Splitting on both separators turns "R1/Program/main.src" into three parts;
                    // all but the last name the folders to find or create.
                    string[] pathParts = entry.FullName.Split( new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries );
                    ArchiveKrlDirectory parentDir = InitDirectory( pathParts.Take( pathParts.Length - 1 ) );
                    ArchiveKrlFile file = new ArchiveKrlFile( FileSystem, parentDir, entry );

                    parentDir.FilesDictionary.Add( file.Name, file );
                }
            }
        }

        private ArchiveKrlDirectory InitDirectory( IEnumerable<string> parts )
        {
            ArchiveKrlDirectory dir = this;
            foreach( string part in parts )
            {
                KrlDirectoryBase subDir;
                if( !dir.DirectoriesDictionary.TryGetValue( part, out subDir ) )
                {
                    subDir = new ArchiveKrlDirectory( FileSystem, dir, part );
                    dir.DirectoriesDictionary.Add( subDir.Name, subDir );
                }
                dir = (ArchiveKrlDirectory)subDir;
            }
            return dir;
        }
    }
}
