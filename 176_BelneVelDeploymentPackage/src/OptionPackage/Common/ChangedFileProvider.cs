/*
 * Finds the user files in a KOP archive that differ from the copies already on disk, and compares
 * two files by MD5 hash. CompareUserfiles extracts the archive's UserFiles entries into a new
 * temporary folder. It maps each extracted file to its target path under the KRC root, keeps the
 * targets that exist and whose hashes differ, then deletes the folder. ExtractFromKop writes the
 * selected zip entries, and GetExtractionPath makes sure every written path stays inside the
 * destination folder.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    using JetBrains.Annotations;
    using Interfaces;
    using CoreUtil.IO.Compression.Zip;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    public class ChangedFileProvider : IChangedFileProvider
    {
        private readonly IUserFileTargetProvider userFileTargetProvider;

        public ChangedFileProvider(IUserFileTargetProvider userFileTargetProvider)
        {
            this.userFileTargetProvider = userFileTargetProvider;
        }

        /// <summary>
        /// Returns true when both files have identical MD5 hashes; a null or empty path throws
        /// ArgumentNullException, and a missing file throws from File.OpenRead.
        /// </summary>
        public static bool CompareFilesByHash([NotNull]string file1, [NotNull]string file2)
        {
            if (string.IsNullOrEmpty(file1))
            {
                throw new ArgumentNullException("file1");
            }
            if (string.IsNullOrEmpty(file2))
            {
                throw new ArgumentNullException("file2");
            }

            using (Stream stream1 = File.OpenRead(file1))
            {
                using (Stream stream2 = File.OpenRead(file2))
                {
                    MD5 md5 = MD5.Create();

                    stream1.Position = 0;
                    var hash1 = md5.ComputeHash(stream1);

                    stream2.Position = 0;
                    var hash2 = md5.ComputeHash(stream2);

                    var result = hash1.SequenceEqual(hash2);
                    return result;

                }
            }
        }

        public IEnumerable<string> CompareUserfiles(string kopFilePath)
        {
            List<string> changedFiles = new List<string>();
            // GetTempPath ends with a separator, so the concatenation gives a new folder directly
            // under the temp directory, named by a random name without its extension.
            string temporaryDirectory = string.Format("{0}{1}", Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            this.ExtractFromKop(kopFilePath, temporaryDirectory);

            // Extraction keeps entry paths, so the files land under the UserFiles subfolder of the
            // temporary directory, which is searched recursively.
            foreach (string tempFilePath in Directory.GetFiles(Path.Combine(temporaryDirectory, "UserFiles"), "*", SearchOption.AllDirectories))
            {
                string fileName = Path.GetFileName(tempFilePath);
                string targetFilePath = Path.Combine(this.userFileTargetProvider.GetTargetDirectoryForUserFiles(tempFilePath, "C:\\KRC"), fileName);
                // A target reached from several extracted files is listed once, compared
                // case-insensitively; targets that do not exist are not reported.
                if (!changedFiles.Any(x => x.Equals(targetFilePath, StringComparison.InvariantCultureIgnoreCase))
                    && File.Exists(targetFilePath) && !CompareFilesByHash(tempFilePath, targetFilePath))
                {
                    changedFiles.Add(targetFilePath);
                }
            }
            Directory.Delete(temporaryDirectory, true);
            return changedFiles;
        }

        private void ExtractFromKop(string path, string destinationDirectory, bool includePath = true, bool extractRecursive = true)
        {
            {
                var modPath = "UserFiles";
                modPath = modPath.ToLowerInvariant();
                using (var zip = new ZipFile(path))
                {
                    // Entry names are lowered before the prefix test, so entries under both
                    // UserFiles/ and userfiles/ are taken.
                    var selection = extractRecursive
                        ? zip.Entries.Where(zE => zE.FileName.ToLowerInvariant().StartsWith(modPath))
                        : zip.Entries.Where(zE => Path.GetDirectoryName(zE.FileName.ToLowerInvariant()) == path.ToLowerInvariant());

                    selection = includePath ? selection : selection.Skip(1);

                    foreach (var e in selection)
                    {
                        if (e.IsDirectory)
                        {
                            Directory.CreateDirectory(GetExtractionPath(destinationDirectory, this.DestinationFileName(e.FileName, modPath.Length, includePath)).Replace("/", @"\"));
                            continue;
                        }

                        var file = new FileInfo(GetExtractionPath(destinationDirectory, this.DestinationFileName(e.FileName, modPath.Length, includePath)));
                        if (!Directory.Exists(file.DirectoryName))
                        {
                            Directory.CreateDirectory(file.DirectoryName);
                        }

                        // A read-only file already at the path is unlocked first, because
                        // FileMode.Create cannot overwrite a read-only file.
                        if (file.Exists && file.IsReadOnly)
                        {
                            file.IsReadOnly = false;
                        }
                        using (var fs = new FileStream(file.FullName, FileMode.Create))
                        {
                            e.Extract(fs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With includePath false, the prefix length and the surrounding slashes are stripped, e.g.
        /// UserFiles/Sub/a.src with length 9 becomes Sub/a.src; with includePath true the name is
        /// returned unchanged.
        /// </summary>
        private string DestinationFileName(string fileName, int modPahtLength, bool includePath)
        {
            return !includePath ? fileName.Substring(modPahtLength).Trim('/') : fileName;
        }

        private static string GetExtractionPath(string destinationDirectory, string entryName)
        {
            // The trailing separator makes the prefix test match whole folder names: with the base
            // C:\Temp\abc\, an entry that resolves to C:\Temp\abcd\x.src fails the test and throws
            // instead of passing as a prefix match.
            string basePath = Path.GetFullPath(destinationDirectory);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            // GetFullPath resolves .. segments, so an entry name such as ../x.src resolves above
            // the destination and raises InvalidDataException.
            string fullPath = Path.GetFullPath(Path.Combine(destinationDirectory, entryName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException(string.Format("Zip entry '{0}' lies outside the extraction directory.", entryName));
            }

            return fullPath;
        }
    }
}
