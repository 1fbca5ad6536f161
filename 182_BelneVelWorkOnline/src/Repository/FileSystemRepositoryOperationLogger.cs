using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Collections.Generic;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>
    /// Logs file system actions of a repository to a file.
    /// </summary>
    public class FileSystemRepositoryOperationLogger
    {
        private readonly RingBuffer<string> buffer;
        private readonly object bufferLock = new object();

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="repositoryName">Name of repository.</param>
        /// <param name="repositoryPath">Path to repository.</param>
        public FileSystemRepositoryOperationLogger([NotNull] string repositoryName, [NotNull] string repositoryPath)
        {
            if (repositoryName == null)
            {
                throw new ArgumentNullException("repositoryName");
            }

            if (repositoryPath == null)
            {
                throw new ArgumentNullException("repositoryPath");
            }

            RepositoryName = repositoryName;
            RepositoryPath = repositoryPath;
            // The log sits inside the repository folder itself.
            LogFilePath = Path.Combine(RepositoryPath, "actions.log");

            // Only the most recent 50 operations are kept; older entries are overwritten.
            buffer = new RingBuffer<string>(50);
        }

        /// <summary>
        /// Gets the path to the log file.
        /// </summary>
        public string LogFilePath { get; private set; }

        /// <summary>
        /// Gets the name of the repository to log.
        /// </summary>
        public string RepositoryName { get; private set; }

        /// <summary>
        /// Gets the path to the repository to log.
        /// </summary>
        public string RepositoryPath { get; private set; }

        /// <summary>
        /// Indicates that a resource at <see cref="RepositoryPath"/>/<paramref name="path"/> has been changed.
        /// </summary>
        /// <param name="path">Path to the changed resource.</param>
        public void Changed(string path)
        {
            Write("CHANGED", path);
        }

        /// <summary>
        /// Indicates that a resource at <see cref="RepositoryPath"/>/<paramref name="path"/> has been created.
        /// </summary>
        /// <param name="path">Path to the created resource.</param>
        public void Created(string path)
        {
            Write("CREATED", path);
        }

        /// <summary>
        /// Indicates that a resource at <see cref="RepositoryPath"/>/<paramref name="path"/> has been deleted.
        /// </summary>
        /// <param name="path">Path to the deleted resource.</param>
        public void Deleted(string path)
        {
            Write("DELETED", path);
        }

        /// <summary>
        /// Indicates that a resource at <see cref="RepositoryPath"/>/<paramref name="oldPath"/> has been renamed to <see cref="RepositoryPath"/>/<paramref name="newPath"/>.
        /// </summary>
        /// <param name="newPath">New path to the renamed resource.</param>
        /// <param name="oldPath">Old path to the renamed resource.</param>
        public void Renamed(string newPath, string oldPath)
        {
            Write("RENAMED", newPath, oldPath);
        }

        /// <summary>
        /// Dumps the current file system operation buffer to the log file.
        /// </summary>
        public void Save()
        {
            // The same lock as Write, so no entry is added partway through a dump.
            lock (bufferLock)
            {
                List<string> items = buffer.GetAll();
                // An empty buffer leaves any existing file untouched.
                if (!items.Any())
                {
                    return;
                }

                var lines = new List<string>
                {
                    String.Format("Repository '{0}', '{1}'", RepositoryName, RepositoryPath),
                    "===================================================================================================="
                };
                lines.Add(String.Empty);
                lines.AddRange(items.ToArray());

                // The hidden flag is cleared first, since File.WriteAllLines cannot overwrite a
                // hidden file; it is set again after writing.
                if (File.Exists(LogFilePath))
                {
                    File.SetAttributes(LogFilePath, File.GetAttributes(LogFilePath) & ~FileAttributes.Hidden);
                }

                // Overwrites the file with the current buffer contents, so earlier dumps are not
                // kept.
                File.WriteAllLines(LogFilePath, lines.ToArray());
                File.SetAttributes(LogFilePath, File.GetAttributes(LogFilePath) | FileAttributes.Hidden );
            }
        }

        private void Write(string action, params string[] paths)
        {
            lock (bufferLock)
            {
                // Uses the 12-hour clock with an AM/PM marker in local time. One line reads, for
                // example, "<timestamp> | RENAMED | new | old", listing the paths in the order
                // given.
                buffer.Add(String.Format("{0} | {1} | {2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), action.ToUpper(), String.Join(" | ", paths)));
            }
        }
    }
}
