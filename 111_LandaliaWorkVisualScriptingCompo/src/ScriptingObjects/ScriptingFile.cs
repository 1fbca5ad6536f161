/*
 * Wraps one archive file for scripts. Existence, naming, removal and creation go straight to the
 * archive file, while the text helpers and Export build on OpenRead and OpenWrite. Rename, Remove
 * and Create raise Changed after the archive call. The parent directory is fixed at construction
 * and must not be null.
 */
using System;
using System.IO;
using System.Text;
using Syritia.Archive;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingFile : FileSystemElement, IScriptingFile
    {
        public ScriptingFile([NotNull] IContainer container, [NotNull] IArchiveFile archiveFile,
            [NotNull] IScriptingDirectory parentDirectory)
            : base(container, archiveFile)
        {
            if (archiveFile == null)
            {
                throw new ArgumentNullException("archiveFile");
            }

            if (parentDirectory == null)
            {
                throw new ArgumentNullException("parentDirectory");
            }

            ParentDirectory = parentDirectory;
        }

        #region Implementation of IScriptingFile

        public bool Exists
        {
            get { return ArchiveFile.Exists; }
        }

        public string FullName
        {
            get
            {
                var fullName = ArchiveFile.FullName;
                // Ordinal search for the marker followed by a backslash; 14 is the length of that
                // marker. For example, C:\p\ExternalFiles\Config\a.src becomes Config\a.src.
                // Unlike ScriptingDirectory.FullName, a missing marker yields an empty string, and
                // forward slashes do not match.
                var index = fullName.IndexOf("ExternalFiles\\", StringComparison.Ordinal);
                if (index < 0)
                {
                    return string.Empty;
                }

                return fullName.Remove(0, index + 14);
            }
        }

        public string Name
        {
            get { return ArchiveFile.Name; }
        }

        public void Remove()
        {
            ArchiveFile.Remove();
            Changed?.Invoke(this, new FileSystemChangedEventArgs());
        }

        public void Rename(string name)
        {
            ArchiveFile.Name = name;
            Changed?.Invoke(this, new FileSystemChangedEventArgs());
        }

        public void WriteAllText(string text)
        {
            WriteAllText(text, Encoding.UTF8);
        }

        public void WriteAllText(string text, Encoding encoding)
        {
            // Disposing the writer flushes the text and then closes the archive write stream.
            using (Stream writeStream = OpenWrite())
            using (StreamWriter streamWriter = new StreamWriter(writeStream, encoding))
            {
                streamWriter.Write(text);
            }
        }

        #endregion

        #region Implementation of IScriptingObject

        public IScriptingDirectory ParentDirectory { get; }

        #endregion

        public void Export([NotNull] string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            // File.Create replaces any existing destination file, and the archive content is then
            // streamed into it.
            using (FileStream fileStreamDest = File.Create(filePath))
            using (Stream fileStreamSource = OpenRead())
            {
                fileStreamSource.CopyTo(fileStreamDest);
            }
        }

        public void Create()
        {
            ArchiveFile.Create();
            Changed?.Invoke(this, new FileSystemChangedEventArgs());
        }

        public Stream OpenRead()
        {
            return ArchiveFile.OpenRead();
        }

        public Stream OpenWrite()
        {
            return ArchiveFile.OpenWrite();
        }

        public string ReadAllText()
        {
            // StreamReader honours a byte order mark and otherwise reads UTF-8, which matches
            // WriteAllText's default.
            using (Stream stream = ArchiveFile.OpenRead())
            using (StreamReader streamReader = new StreamReader(stream))
            {
                return streamReader.ReadToEnd();
            }
        }

        protected IArchiveFile ArchiveFile
        {
            get { return (IArchiveFile) OriginalObject; }
        }
    }
}
