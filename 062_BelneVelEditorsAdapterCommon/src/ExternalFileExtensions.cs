namespace BelneVel.EditorsAdapter.Common
{
    using System;
    using System.Linq;

    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;

    /// <summary>
    ///     Provides extension methods for the ExternalFileClass.
    /// </summary>
    public static class ExternalFileExtensions
    {
        #region Public Methods and Operators

        /// <summary>Whether the given tool may write the file under the project's access rights.</summary>
        /// <param name="externalFile">The external file.</param>
        /// <param name="accessRightsManager">The access rights manager of the project.</param>
        /// <param name="toolGuid">The tool asking.</param>
        /// <returns>True when the tool's access rights allow writing.</returns>
        public static bool IsWritable(this IExternalFile externalFile, BelneVel.AtomsServices.AccessRights.IAccessRightsManager accessRightsManager, Guid toolGuid)
        {
            return accessRightsManager.IsWritable(accessRightsManager.GetAccessRightsForTool(externalFile, toolGuid));
        }

        /// <summary>The get extension.</summary>
        /// <param name="externalFile">The external file.</param>
        /// <param name="toLower">set to true to convert the Extension to lower characters</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string GetExtension(this IExternalFile externalFile, bool toLower = false)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }
            // The lower-cased form turns a null extension into the empty string, but the default
            // form returns whatever Path.GetExtension gives, null included.
            var fileName = System.IO.Path.GetExtension(externalFile.ArchiveFolderPath);

            if (toLower)
            {
                return fileName != null ? fileName.ToLowerInvariant() : string.Empty;
            }

            return System.IO.Path.GetExtension(externalFile.ArchiveFolderPath);
        }

        /// <summary>
        ///     The get text.
        /// </summary>
        /// <param name="file">
        ///     The file.
        /// </param>
        /// <param name="objectStore">
        ///     The object store.
        /// </param>
        /// <returns>
        ///     The <see cref="string" />.
        /// </returns>
        public static string GetText(this IExternalFile file, IObjectStore objectStore)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            // Any failure while reading, including a missing file, gives the empty string, so
            // callers cannot tell an unreadable file from an empty one.
            try
            {
                // Only archive folders can supply file content; any other store yields empty text.
                var archiveFolder = objectStore as IArchiveFolder;
                if (archiveFolder == null)
                {
                    return string.Empty;
                }

                return GetText(archiveFolder, file);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        ///     The get text.
        /// </summary>
        /// <param name="archiveFolder">
        ///     The archive folder.
        /// </param>
        /// <param name="file">
        ///     The file.
        /// </param>
        /// <returns>
        ///     The <see cref="string" />.
        /// </returns>
        public static string GetText(this IArchiveFolder archiveFolder, IExternalFile file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            try
            {
                string text;
                // StreamReader uses its default encoding detection, so files without a byte order
                // mark are read as UTF-8.
                using (var stream = archiveFolder.GetFile(file.ArchiveFolderPath).OpenRead())
                {
                    using (var streamReader = new System.IO.StreamReader(stream))
                    {
                        text = streamReader.ReadToEnd();
                    }
                }

                return text;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        ///     Gets the corresponding src or dat file of the same controller.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The corresponding file, or null if there is none.
        /// </returns>
        public static IExternalFile GetTheCorespondingFile(this IExternalFile externalFile)
        {
            // Pairs a .src file with its .dat, or a .dat with its .src, among the files of the
            // same controller.
            var extension = System.IO.Path.GetExtension(externalFile.ArchiveFolderPath);
            if (extension == null)
            {
                return null;
            }

            var deviceController = externalFile.Parent as IDeviceController;
            if (deviceController == null)
            {
                return null;
            }

            // Cutting four characters relies on the extension being exactly ".src" or ".dat"; any
            // other extension returns null further down anyway.
            string nameWithoutExtension = externalFile.ArchiveFolderPath.Remove(externalFile.ArchiveFolderPath.Length - 4);
            string corespondingExtension = string.Empty;
            if (extension.ToLowerInvariant() == ".dat")
            {
                corespondingExtension = ".src";
            }

            if (extension.ToLowerInvariant() == ".src")
            {
                corespondingExtension = ".dat";
            }

            if (string.IsNullOrEmpty(corespondingExtension))
            {
                return null;
            }

            // The prefix match is case-sensitive while the extension test above is not; the length
            // test keeps longer names that share the prefix from matching.
            return
                deviceController.ExternalFiles.FirstOrDefault(
                    f => (f.ArchiveFolderPath.Length == nameWithoutExtension.Length + corespondingExtension.Length && f.ArchiveFolderPath.StartsWith(nameWithoutExtension) && f.ArchiveFolderPath.EndsWith(corespondingExtension)));
        }

        /// <summary>
        ///     Trims file path to the length equal to <c>length</c> value
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <param name="length">
        ///     The desired length
        /// </param>
        /// <returns>
        ///     Trimmed file path
        /// </returns>
        public static string GetTrimmedPath(this IExternalFile externalFile, int length)
        {
            string text = externalFile.ArchiveFolderPath;
            if (text.Length > length)
            {
                // Keeps the last length-3 characters behind "...", e.g. length 10 on
                // "C:\\Folder\\Prog.src" gives "...rog.src". For length below 3 only "..." is
                // returned, which can be longer than length.
                return "..." + text.Substring(text.Length - Math.Max(0, length - 3));
            }

            return text;
        }

        /// <summary>
        ///     The is config dat.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool IsConfigDat(this IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            // Ordinal, case-sensitive match on the full tail of the path, unlike the other type
            // tests, which lower-case first.
            return externalFile.ArchiveFolderPath.EndsWith(@"KRC\R1\System\$config.dat");
        }

        /// <summary>
        ///     The is csv file.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool IsCsvFile(this IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            return externalFile.ArchiveFolderPath.ToLowerInvariant().EndsWith(".csv");
        }

        /// <summary>
        ///     The is dat file.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool IsDatFile(this IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            return externalFile.ArchiveFolderPath.ToLowerInvariant().EndsWith(".dat");
        }

        /// <summary>
        ///     The is ini file.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool IsIniFile(this IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            return externalFile.ArchiveFolderPath.ToLowerInvariant().EndsWith(".ini");
        }

        /// <summary>
        ///     The is krl file.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool IsKrlFile(this IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            if (externalFile.IsDatFile() || externalFile.IsSrcFile() || externalFile.IsSubFile())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     The is src file.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool IsSrcFile(this IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            return externalFile.ArchiveFolderPath.ToLowerInvariant().EndsWith(".src");
        }

        /// <summary>
        ///     The is sub file.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool IsSubFile(this IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            return externalFile.ArchiveFolderPath.ToLowerInvariant().EndsWith(".sub");
        }

        public static bool IsSupportedFile(this IExternalFile externalFile, params string[] fileTypeArray)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            // Without an explicit list, the known editable types are accepted.
            if (fileTypeArray == null || fileTypeArray.Length == 0)
            {
                return externalFile.IsKrlFile() || externalFile.IsIniFile() || externalFile.IsXmlFile() ||
                       externalFile.IsTextFile() || externalFile.IsCsvFile();
            }

            // Entries in fileTypeArray must be lower case with a leading dot, such as ".src", to
            // match.
            var extension = externalFile.GetExtension(true);
            return fileTypeArray.Contains(extension);
        }

        /// <summary>
        ///     The is text file.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool IsTextFile(this IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            return externalFile.ArchiveFolderPath.ToLowerInvariant().EndsWith(".txt");
        }

        /// <summary>
        ///     The is xml file.
        /// </summary>
        /// <param name="externalFile">
        ///     The external file.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool IsXmlFile(this IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            return externalFile.ArchiveFolderPath.ToLowerInvariant().EndsWith(".xml");
        }

        #endregion
    }
}
