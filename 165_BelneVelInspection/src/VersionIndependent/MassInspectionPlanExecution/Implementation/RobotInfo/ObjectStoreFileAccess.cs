/*
 * Reads and writes text files held in a read-only object store, addressing them by archive file
 * URIs, and reads operate files through the KRL model manager instead. Plain paths and URI strings
 * reach the same code: the explicit IExternalFileAccess members first turn a plain path into an
 * archive URI string, then the string overloads build a Uri and resolve the archive file against
 * ObjectStore. Paths for which IsOperate holds skip the archive lookup and are read from the
 * SystemModule stream of the module that KrlModelManager returns for them. A missing file gives
 * null or an empty string, depending on the method.
 */
using System;
using System.IO;
using System.Text;
using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using BelneVel.CoreUtil.IO;
using BelneVel.Editors.Common.Contracts;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Document;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.RobotInfo
{
    public class ObjectStoreFileAccess : IFileAccess, IExternalFileAccess
    {
        /// <summary>
        /// Both dependencies are stored as given, without null checks.
        /// </summary>
        public ObjectStoreFileAccess(IReadOnlyObjectStore objectStore, IKrlModelManager krlModelManager)
        {
            this.ObjectStore = objectStore;
            this.KrlModelManager = krlModelManager;
        }

        /// <summary>
        /// Explicit interface members normalize the path with EnsureArchiveFileUri and then
        /// delegate to the public string overloads of the same name, so both interfaces share one
        /// implementation.
        /// </summary>
        string IExternalFileAccess.GetText(string filePath)
        {
            return this.GetText(EnsureArchiveFileUri(filePath));
        }

        void IExternalFileAccess.SetText(string filePath, string text)
        {
            this.SetText(EnsureArchiveFileUri(filePath), text);
        }

        /// <summary>
        /// Opens a stream to read from the specified file.
        /// </summary>
        /// <param name="filePath">The path of the file to read.</param>
        /// <returns>A stream to read from the file.</returns>
        public Stream OpenRead(string filePath)
        {
            // Returns an open stream only for an existing archive file, and the caller owns and
            // must dispose it; a missing file gives null rather than an empty stream.
            var archiveFile = ExternalFilesUtilities.GetArchiveFile(ExternalFilesUtilities.CreateArchiveFileUri(filePath), this.ObjectStore);
            if (archiveFile != null && archiveFile.Exists)
            {
                return archiveFile.OpenRead();
            }

            return null;
        }

        string IExternalFileAccess.GetText(string filePath, int line)
        {
            return this.GetText(EnsureArchiveFileUri(filePath), line);
        }

        bool IExternalFileAccess.IsReadonly(string filePath)
        {
            return this.IsReadonly(EnsureArchiveFileUri(filePath));
        }

        public string GetText(string filePath)
        {
            // Operate paths come from the system module, and a missing module or system module
            // returns null here, whereas a missing archive file below yields string.Empty.
            if (filePath.IsOperate())
            {
                return this.ReadOperate(filePath);
            }

            IArchiveFile archiveFile = this.GetArchiveFile(filePath);
            if (archiveFile != null && archiveFile.Exists)
            {
                using (Stream archiveStream = archiveFile.OpenRead())
                {
                    using (var reader = new StreamReader(archiveStream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }

            return string.Empty;
        }

        public string GetText(string filePath, int line)
        {
            // For operate paths the 1-based line is counted in ReadOperateLine; other paths go
            // through GetText(Uri, int), which loads the whole file into a TextDocument.
            if (filePath.IsOperate())
            {
                return this.ReadOperateLine(filePath, line);
            }

            var uri = ExternalFilesUtilities.CreateArchiveFileUri(filePath);
            return this.GetText(uri, line);
        }

        public void SetText(string filePath, string text)
        {
            // Only existing files are written; a path with no archive file is ignored without
            // error.
            IArchiveFile archiveFile = this.GetArchiveFile(filePath);
            if (archiveFile != null && archiveFile.Exists)
            {
                Encoding encoding;

                // The current encoding is detected on a separate read stream, which is closed
                // before the write stream opens, so the rewritten text keeps the file's existing
                // encoding.
                using (Stream archiveStream = archiveFile.OpenRead())
                {
                    encoding = EncodedStreamReader.GetEncoding(archiveStream);
                }

                using (Stream archiveStream = archiveFile.OpenWrite())
                {
                    using (var writer = new StreamWriter(archiveStream, encoding))
                    {
                        writer.Write(text);
                    }
                }
            }
        }

        /// <summary>
        /// Every path is reported as writable, including operate paths and files that do not exist.
        /// </summary>
        public bool IsReadonly(string filePath)
        {
            return false;
        }

        public bool FileExists(string path)
        {
            IArchiveFile archiveFile = this.GetArchiveFile(path);
            return archiveFile != null && archiveFile.Exists;
        }

        public IKrlModelManager KrlModelManager { get; private set; }

        /// <summary>
        /// Every method reads this property at call time, so assigning a new store changes where
        /// all later lookups go.
        /// </summary>
        public IReadOnlyObjectStore ObjectStore { get; set; }

        public string GetText(Uri uri)
        {
            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(uri, this.ObjectStore);
            if (archiveFile != null && archiveFile.Exists)
            {
                using (Stream archiveStream = archiveFile.OpenRead())
                {
                    using (var reader = new StreamReader(archiveStream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }

            return string.Empty;
        }

        public string GetText(Uri uri, int line)
        {
            // Returns null when the archive file is missing; an existing file is parsed whole so
            // GetLineByNumber can pick out the requested line.
            TextDocument document = this.GetDocument(uri);
            if (document != null)
            {
                DocumentLine documentLine = document.GetLineByNumber(line);
                return document.GetText(documentLine);
            }

            return null;
        }

        /// <summary>
        /// Strings that already satisfy IsArchiveFileUri pass through unchanged; anything else is
        /// wrapped by CreateArchiveFileUri and turned back into a string.
        /// </summary>
        private static string EnsureArchiveFileUri(string filePath)
        {
            if (!filePath.IsArchiveFileUri())
            {
                filePath = ExternalFilesUtilities.CreateArchiveFileUri(filePath).ToString();
            }

            return filePath;
        }

        private IArchiveFile GetArchiveFile(string filePath)
        {
            return ExternalFilesUtilities.GetArchiveFile(ExternalFilesUtilities.CreateArchiveFileUri(filePath), this.ObjectStore);
        }

        private TextDocument GetDocument(Uri uri)
        {
            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(uri, this.ObjectStore);
            if (archiveFile != null && archiveFile.Exists)
            {
                using (Stream archiveStream = archiveFile.OpenRead())
                {
                    using (var reader = new StreamReader(archiveStream))
                    {
                        return new TextDocument(reader.ReadToEnd());
                    }
                }
            }

            return null;
        }

        private string ReadOperate(string filePath)
        {
            IKrlModule module = this.KrlModelManager.GetModule(filePath);
            string result;
            // The null-conditional check covers both a missing module and a module without a
            // system module, and either case returns null.
            if (module?.SystemModule != null)
            {
                using (var reader = new StreamReader(module.SystemModule.OpenRead()))
                {
                    result = reader.ReadToEnd();
                }
            }
            else
            {
                return null;
            }

            return result;
        }

        private string ReadOperateLine(string filePath, int line)
        {
            IKrlModule module = this.KrlModelManager.GetModule(filePath);

            if (module?.SystemModule != null)
            {
                using (var reader = new StreamReader(module.SystemModule.OpenRead()))
                {
                    int currentLine = 0;
                    string text;

                    do
                    {
                        currentLine++;
                        text = reader.ReadLine();
                    }
                    while (line != currentLine && text != null);

                    return text;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
