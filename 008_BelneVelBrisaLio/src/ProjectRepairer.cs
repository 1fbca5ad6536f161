/*
 * Detects and rebuilds damaged zip-based project files. ProjectNeedsRepair decompresses every
 * entry; an InvalidDataException from the archive or any entry marks the project as needing
 * repair. Repair copies every readable entry into a new archive at repairedProjectPath and logs
 * and drops entries whose data fails. Any other failure deletes the partial output and returns
 * false.
 */
using System;
using System.IO;
using System.IO.Compression;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using Syritia.Components;

namespace BelneVel.BrisaLio
{
    /// <summary>
    ///     Repairs project archives: a project is a zip archive, and one whose entries cannot all be read is rewritten
    ///     with the entries that still can.
    /// </summary>
    public class ProjectRepairer : IProjectRepairer
    {
        private readonly IProgress progress;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ProjectRepairer" /> class.
        /// </summary>
        /// <param name="progress">Reports the entries copied while repairing; may be null.</param>
        public ProjectRepairer(IProgress progress)
        {
            this.progress = progress;
        }

        /// <inheritdoc />
        public bool ProjectNeedsRepair(string projectPath)
        {
            // A missing file is reported as not needing repair rather than as an error.
            if (!File.Exists(projectPath))
            {
                return false;
            }

            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(projectPath))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        using (Stream stream = entry.Open())
                        {
                            // Corrupt compressed data only shows up when an entry's bytes are
                            // actually read, so each entry is drained to Stream.Null. Exceptions
                            // other than InvalidDataException reach the caller.
                            stream.CopyTo(Stream.Null);
                        }
                    }
                }

                return false;
            }
            catch (InvalidDataException)
            {
                return true;
            }
        }

        /// <inheritdoc />
        public bool Repair(string projectPath, string repairedProjectPath)
        {
            try
            {
                using (ZipArchive source = ZipFile.OpenRead(projectPath))
                using (ZipArchive target = ZipFile.Open(repairedProjectPath, ZipArchiveMode.Create))
                {
                    // Progress counts every entry, dropped ones included, so the last reported
                    // value equals this total.
                    this.progress?.Begin("Repair " + Path.GetFileName(projectPath), source.Entries.Count);
                    int copied = 0;
                    foreach (ZipArchiveEntry entry in source.Entries)
                    {
                        try
                        {
                            // Each entry is read completely into memory before its target entry is
                            // created, so a read that fails partway leaves no truncated entry in
                            // the repaired archive.
                            using (var buffer = new MemoryStream())
                            {
                                using (Stream stream = entry.Open())
                                {
                                    stream.CopyTo(buffer);
                                }

                                using (Stream output = target.CreateEntry(entry.FullName).Open())
                                {
                                    // The buffer is rewound, because writing left its position at
                                    // the end.
                                    buffer.Position = 0;
                                    buffer.CopyTo(output);
                                }
                            }
                        }
                        catch (InvalidDataException ex)
                        {
                            DebugLogger.WriteError(ex, "Entry dropped while repairing: " + entry.FullName);
                        }

                        // This runs for dropped entries as well.
                        this.progress?.Progress(++copied);
                    }

                    this.progress?.End();
                }

                // True is returned even when some entries were dropped.
                return true;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                // This path is reached, for example, when the source cannot be opened as a zip
                // archive at all. The incomplete target is removed, and progress End is not
                // called.
                if (File.Exists(repairedProjectPath))
                {
                    File.Delete(repairedProjectPath);
                }

                return false;
            }
        }
    }
}
