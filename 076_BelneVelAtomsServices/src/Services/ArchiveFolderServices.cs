/*
 * Computes an int hash over the checksums of every file in a folder tree. It first searches the
 * tree for at least one file and returns -1 if there is none. Otherwise it concatenates each
 * file's checksum bytes, taking a folder's files before its subfolders at every level, with both
 * sorted by name ignoring case. It then hashes the decimal text of those bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syritia.Archive;

namespace BelneVel.AtomsServices.Services
{
    public class ArchiveFolderServices : Interfaces.IArchiveFolderServices
    {
        public int BuildHashCodeOnFiles(IArchiveFolder rootFolder)
        {
            if (rootFolder == null)
            {
                throw new ArgumentNullException(nameof(rootFolder));
            }

            // A tree with no files, even one that holds only empty subfolders, gives -1 without
            // computing any checksum.
            if (!this.ContainsAnyFiles(rootFolder))
            {
                return -1;
            }

            IList<byte> checkSum = this.BuildChesckSumOnFiles(rootFolder);

            return this.BuildHashCode(checkSum);
        }

        private IList<byte> BuildChesckSumOnFiles(IArchiveFolder rootFolder)
        {
            var checkSum = new List<byte>();

            // Sorting makes the byte order, and so the hash, independent of the order in which the
            // archive lists its entries.
            foreach (var file in rootFolder.Files.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                checkSum.AddRange(file.ComputeCheckSum());
            }

            foreach (var subfolder in rootFolder.Folders.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                checkSum.AddRange(this.BuildChesckSumOnFiles(subfolder));
            }

            return checkSum;
        }

        private int BuildHashCode(ICollection<byte> checkSum)
        {
            var sb = new StringBuilder(checkSum.Count);
            foreach (byte by in checkSum)
            {
                // Each byte becomes its decimal text with no separator, so for example bytes 12
                // and 3 give "123".
                sb.Append(by.ToString());
            }

            return sb.ToString().GetHashCode();
        }

        /// <summary>
        /// Depth-first search that returns as soon as any folder has a file.
        /// </summary>
        private bool ContainsAnyFiles(IArchiveFolder folder)
        {
            if (folder.Files.Any())
            {
                return true;
            }

            foreach (var subFolder in folder.Folders)
            {
                if (this.ContainsAnyFiles(subFolder))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
