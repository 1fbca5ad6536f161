/*
 * Inspects zip archives without extracting them: it tells whether an archive is a setup container
 * (setup.exe plus version.ini) or a script container (a run.* file), reads the version.ini text
 * and copies out an icon. Each check looks first at the archive root and then, only if the archive
 * has exactly one top-level folder, inside that folder, so a zip wrapping everything in one folder
 * is treated like its contents. GetRootDirectories and GetFileEntriesForDirectory use Split and
 * MatchDir to compare entry paths segment by segment. In the three checks, content that is not a
 * valid zip is caught and reported as null or false; other errors, such as a missing file,
 * propagate.
 */
using Landalia.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace BelneVel.Update.PackageUtils
{
    internal static class LandaliaZipContainer
    {
        private static readonly ILogger logger = LoggerFactory.GetLogger(typeof(LandaliaZipContainer));

        public static string GetVersionIniContent(string zipFilePath)
        {
            try
            {
                using (var zip = ZipFile.OpenRead(zipFilePath))
                {
                    // The root is tried first, and FirstOrDefault takes the first version.ini,
                    // matched ignoring case, in entry order.
                    var entry = GetFileEntriesForDirectory(zip, string.Empty)
                        .FirstOrDefault(e => "version.ini".Equals(e.Name, StringComparison.InvariantCultureIgnoreCase));
                    if (entry != null)
                    {
                        return ReadContent(entry);
                    }

                    // Fallback for an archive that wraps its content in one folder: entries
                    // "Pkg/setup.exe" and "Pkg/version.ini" give rootDirs ["Pkg"]. With two or
                    // more top-level folders, nothing more is searched and null results.
                    var rootDirs = GetRootDirectories(zip).ToArray();
                    if (rootDirs.Length == 1)
                    {
                        entry = GetFileEntriesForDirectory(zip, rootDirs[0])
                            .FirstOrDefault(e => "version.ini".Equals(e.Name, StringComparison.InvariantCultureIgnoreCase));
                        if (entry != null)
                        {
                            return ReadContent(entry);
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                // if the file is no zip file
            }

            return null;
        }

        public static bool IsLandaliaZipContainer(string zipFilePath)
        {
            try
            {
                using (var zip = ZipFile.OpenRead(zipFilePath))
                {
                    var rootFiles = GetFileEntriesForDirectory(zip, string.Empty).ToArray();
                    // Each file must occur exactly once among the root's direct files, with names
                    // compared ignoring case.
                    if (rootFiles.Count(e => "setup.exe".Equals(e.Name, StringComparison.InvariantCultureIgnoreCase)) == 1)
                    {
                        if (rootFiles.Count(e => "version.ini".Equals(e.Name, StringComparison.InvariantCultureIgnoreCase)) == 1)
                        {
                            return true;
                        }
                    }

                    // A root that fails the test does not end the check: if there is also exactly
                    // one top-level folder, that folder's direct files are tested the same way.
                    var rootDirs = GetRootDirectories(zip).ToArray();
                    if (rootDirs.Length != 1)
                    {
                        return false;
                    }

                    rootFiles = GetFileEntriesForDirectory(zip, rootDirs[0]).ToArray();
                    if (rootFiles.Count(e => "setup.exe".Equals(e.Name, StringComparison.InvariantCultureIgnoreCase)) == 1)
                    {
                        if (rootFiles.Count(e => "version.ini".Equals(e.Name, StringComparison.InvariantCultureIgnoreCase)) == 1)
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
            catch (InvalidDataException)
            {
                // if the file is no zip file
            }

            return false;
        }

        public static bool IsScriptZipContainer(string zipFilePath)
        {
            try
            {
                using (var zip = ZipFile.OpenRead(zipFilePath))
                {
                    var rootFiles = GetFileEntriesForDirectory(zip, string.Empty).ToArray();
                    // Any one of run.bat, run.cmd, run.ps1, run.exe or run.vbs is enough; unlike
                    // the setup check, duplicates are not counted.
                    if (ScriptExecutableExist(rootFiles))
                    {
                        return true;
                    }

                    var rootDirs = GetRootDirectories(zip).ToArray();
                    if (rootDirs.Length != 1)
                    {
                        return false;
                    }

                    if (ScriptExecutableExist(GetFileEntriesForDirectory(zip, rootDirs[0]).ToArray()))
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (InvalidDataException)
            {
                // if the file is no zip file
            }

            return false;
        }

        /// <summary>
        /// Returns an in-memory copy positioned at the start, which the caller owns and must
        /// dispose; the archive itself is closed before returning. The entry is looked up by the
        /// full path Icon.png, so an icon inside a folder is not found.
        /// </summary>
        public static Stream ReadIcon(string zipFilePath)
        {
            using (var zip = ZipFile.OpenRead(zipFilePath))
            {
                // Only failures after the archive is open are logged and turned into null; errors
                // from opening it, including non-zip content, propagate.
                try
                {
                    var stream = new MemoryStream();
                    var entry = zip.GetEntry("Icon.png");
                    if (entry == null)
                    {
                        return null;
                    }

                    using (var entryStream = entry.Open())
                    {
                        entryStream.CopyTo(stream);
                    }

                    stream.Position = 0;
                    return stream;
                }
                catch (Exception e)
                {
                    logger.Error("Error while reading icon from .kop file " + zipFilePath, e);
                }

                return null;
            }
        }

        /// <summary>
        /// Yields the file entries (folder entries have an empty Name) that sit directly in dir.
        /// Example: dir "" matches "setup.exe" but not "Pkg/setup.exe"; dir "Pkg" matches
        /// "pkg\version.ini" but not "Pkg/Sub/a.txt". The result is lazy, so it must be enumerated
        /// while the archive is still open.
        /// </summary>
        private static IEnumerable<ZipArchiveEntry> GetFileEntriesForDirectory(ZipArchive zip, string dir)
        {
            var dirs = Split(dir);
            foreach (var entry in zip.Entries)
            {
                if (!string.IsNullOrEmpty(entry.Name))
                {
                    if (MatchDir(dirs, entry.FullName))
                    {
                        yield return entry;
                    }
                }
            }
        }

        /// <summary>
        /// Yields each top-level folder name once, taken from an explicit folder entry such as
        /// "Pkg/" or implied by a file one level down such as "Pkg/a.txt". A folder that holds only
        /// deeper files and has no folder entry is not reported. Names are deduplicated
        /// case-sensitively.
        /// </summary>
        private static IEnumerable<string> GetRootDirectories(ZipArchive zip)
        {
            var used = new HashSet<string>();
            foreach (var entry in zip.Entries)
            {
                if (string.IsNullOrEmpty(entry.Name))
                {
                    // folder
                    var split = Split(entry.FullName);
                    if (split.Length == 1 && !used.Contains(split[0]))
                    {
                        used.Add(split[0]);
                        yield return split[0];
                    }
                }
                else
                {
                    // file
                    var split = Split(entry.FullName);
                    if (split.Length == 2 && !used.Contains(split[0]))
                    {
                        used.Add(split[0]);
                        yield return split[0];
                    }
                }
            }
        }

        /// <summary>
        /// True when fullName lies directly in the folder given by dirs: it must have exactly one
        /// more segment than dirs, and every leading segment must match ignoring case. Example:
        /// dirs ["Pkg"] and "pkg/version.ini" split to ["pkg","version.ini"], so the lengths are 1
        /// and 2, the segments match and the result is true.
        /// </summary>
        private static bool MatchDir(string[] dirs, string fullName)
        {
            var split = Split(fullName);
            if (dirs.Length != split.Length - 1)
            {
                return false;
            }

            for (var i = 0; i < dirs.Length; ++i)
            {
                if (!dirs[i].Equals(split[i], StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Disposing the reader also closes the entry stream.
        /// </summary>
        private static string ReadContent(ZipArchiveEntry entry)
        {
            using (var sr = new StreamReader(entry.Open()))
            {
                var content = sr.ReadToEnd();
                return content;
            }
        }

        private static bool ScriptExecutableExist(IEnumerable<ZipArchiveEntry> rootFiles)
        {
            foreach (var rootFile in rootFiles)
            {
                // Upper-casing makes the comparison ignore case; only the file name is checked,
                // not its folder.
                var name = rootFile.Name.ToUpperInvariant();
                if (name == "RUN.BAT" ||
                    name == "RUN.CMD" ||
                    name == "RUN.PS1" ||
                    name == "RUN.EXE" ||
                    name == "RUN.VBS")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts both separators and drops empty segments, so "Pkg/", "/Pkg" and "Pkg" all give
        /// ["Pkg"], and the empty root path gives an empty array.
        /// </summary>
        private static string[] Split(string dir)
        {
            return dir.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
