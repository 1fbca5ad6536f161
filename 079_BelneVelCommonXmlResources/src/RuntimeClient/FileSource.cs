/*
 * Abstracts where a resource file is read from, so callers open a stream through OpenReader
 * without knowing whether the bytes come from a plain file or from an entry inside a zip archive.
 * ToString gives a readable location for messages: the file path, or the archive path and entry
 * name joined by a colon.
 */
using System;
using System.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;

namespace BelneVel.Common.XmlResources.RuntimeClient
{
    public abstract class FileSource
    {
        public abstract Stream OpenReader();
    }

    public class FileSystemSource : FileSource
    {
        string path;

        internal FileSystemSource(string path)
        {
            this.path = path;
        }

        public string Path
        {
            get { return path; }
        }

        public override Stream OpenReader()
        {
            return File.OpenRead(path);
        }

        public override string ToString()
        {
            return path;
        }
    }

    public class ZipSource : FileSource
    {
        string zipPath;
        ZipEntry entry;

        internal ZipSource(string zipPath, ZipEntry entry)
        {
            this.zipPath = zipPath;
            this.entry = entry;
        }

        public string ZipPath
        {
            get { return zipPath; }
        }

        public ZipEntry Entry
        {
            get { return entry; }
        }

        /// <summary>
        /// The stream comes from the entry itself; the archive path is kept only for ZipPath and
        /// ToString.
        /// </summary>
        public override Stream OpenReader()
        {
            return entry.OpenReader();
        }

        public override string ToString()
        {
            return String.Format("{0}:{1}", zipPath, entry.FileName);
        }
    }
}
