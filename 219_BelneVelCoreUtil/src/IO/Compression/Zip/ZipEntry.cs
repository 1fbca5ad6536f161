/*
 * Holds one archive entry's path and bytes in memory and writes them to a stream or below a
 * folder. The constructor fixes the path's form once, and IsDirectory, Attributes and extraction
 * all rely on that trailing-'/' form.
 */
namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    using System;
    using System.IO;

    /// <summary>
    /// A file or directory in a <see cref="ZipFile"/>; its content is kept in memory.
    /// </summary>
    public class ZipEntry
    {
        private readonly byte[] content;

        internal ZipEntry(string fileName, byte[] content, DateTime modifiedTime)
        {
            // Backslashes become '/', so "sub\a.txt" is stored as "sub/a.txt" and a folder given
            // as "sub\" still counts as a directory.
            this.FileName = fileName.Replace('\\', '/');
            this.content = content ?? new byte[0];
            this.ModifiedTime = modifiedTime;
            this.Attributes = this.IsDirectory ? FileAttributes.Directory : FileAttributes.Normal;
        }

        /// <summary>
        /// The path inside the archive, with '/' as separator; directories end with '/'.
        /// </summary>
        public string FileName { get; set; }

        public bool IsDirectory => this.FileName.EndsWith("/", StringComparison.Ordinal);

        public DateTime ModifiedTime { get; set; }

        public long UncompressedSize => this.content.LongLength;

        public FileAttributes Attributes { get; set; }

        public Stream OpenReader()
        {
            // Reads the entry's own array without copying it; the stream is not writable.
            return new MemoryStream(this.content, false);
        }

        public void Extract(Stream stream)
        {
            // Writes the whole content at the stream's current position and leaves the stream
            // open.
            stream.Write(this.content, 0, this.content.Length);
        }

        public void Extract(string baseDirectory)
        {
            this.Extract(baseDirectory, ExtractExistingFileAction.Throw);
        }

        /// <summary>
        /// Writes the entry below the base directory under its path in the archive.
        /// </summary>
        public void Extract(string baseDirectory, ExtractExistingFileAction existingFileAction)
        {
            var root = Path.GetFullPath(baseDirectory);
            // The trailing '/' is trimmed so a folder entry resolves to the folder itself, and
            // GetFullPath folds ".." segments before the prefix check below.
            var target = Path.GetFullPath(Path.Combine(root, this.FileName.TrimEnd('/').Replace('/', Path.DirectorySeparatorChar)));
            if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("The entry '" + this.FileName + "' lies outside the target directory.");
            }

            if (this.IsDirectory)
            {
                Directory.CreateDirectory(target);
                return;
            }

            // Directory entries have returned already, so only files reach the existing-file
            // choice.
            if (File.Exists(target))
            {
                if (existingFileAction == ExtractExistingFileAction.DoNotOverwrite)
                {
                    return;
                }

                if (existingFileAction == ExtractExistingFileAction.Throw)
                {
                    throw new IOException("The file '" + target + "' already exists.");
                }

                // Resetting the attributes lets WriteAllBytes replace a read-only or hidden file.
                File.SetAttributes(target, FileAttributes.Normal);
            }

            // Parent folders are created so a file entry extracts even when no directory entry
            // came before it.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllBytes(target, this.content);
            File.SetLastWriteTime(target, this.ModifiedTime);
        }
    }
}
