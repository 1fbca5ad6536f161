/*
 * Supplies default controller files and XSD schema files for a controller type and firmware
 * version from versioned zip archives. GetDefaultFile maps a logical name such as "KRC:\..." to an
 * archive path, opens the V or non-V zip first from disk beside the assembly and then from the
 * catalog's custom file archive, and extracts the entry from the highest version folder not above
 * the requested version; failing that it reads a loose file under the application startup path.
 * Schema lookups use the same version-folder search on a Schemes zip. GetInstance hands out one
 * shared instance, replaced when the catalog service changes.
 */
using System;
using System.IO;
using System.Reflection;

using Syritia.ObjectStore.DomainObjects;

using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;
using BelneVel.AFApplicationCore;

namespace BelneVel.AtomsServices
{
    public class DefaultFileProvider : IDefaultFileProvider
    {
        /// <summary>
        /// Guards creation and replacement of the shared instance in GetInstance.
        /// </summary>
        private static readonly object lockObject = new object();
        private static DefaultFileProvider instance;
        private string rootPath;
        private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(DefaultFileProvider));

        private DefaultFileProvider(ICatalogService catalogService)
        {
            CatalogService = catalogService;
        }

        internal ICatalogService CatalogService { get; private set; }

        internal string RootPath
        {
            get
            {
                // Resolved once and cached: Templates\DefaultMada beside the executing assembly.
                if (rootPath == null)
                {
                    rootPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Templates\DefaultMada");
                }

                return rootPath;
            }
        }

        public Stream GetDefaultFile(string actionParameter, string controllerType, string firmwareVersion)
        {
            if (actionParameter == null)
            {
                throw new ArgumentNullException("actionParameter");
            }

            if (controllerType == null)
            {
                throw new ArgumentNullException("controllerType");
            }

            if (firmwareVersion == null)
            {
                throw new ArgumentNullException("firmwareVersion");
            }

            Version version = new Version(firmwareVersion);

            // A version given without a revision, such as "8.5.2", gets Int32.MaxValue as its
            // revision so every entry 8.5.2.x in the zip still counts as not newer. "8.5" has
            // Build -1, so its build is set to 0 and it becomes 8.5.0.MaxValue.
            if (version.Revision < 1)
            {
                version = new Version(version.Major, version.Minor, version.Build < 0 ? 0 : version.Build, Int32.MaxValue);
            }

            // Zip entry names use forward slashes, so the backslash path from GetFullName is
            // converted before comparison.
            string absoluteFullName = GetFullName(actionParameter, version).Replace('\\', '/');
            // Any controller type beginning with V, in either case, such as "VKRC4", uses the VKRC
            // archive.
            string zipFileName = controllerType.StartsWith("V", StringComparison.OrdinalIgnoreCase) ? "VKRCDefaultFiles.zip" : "KRCDefaultFiles.zip";

            Stream zipStream = this.GetZipFileStreamFromDisc(zipFileName);
            if (zipStream == null)
            {
                zipStream = this.GetZipFileStreamFromCatalog(zipFileName);
            }

            // Returning here skips the local-folder fallback at the end of the method, which runs
            // only when an archive was found but held no matching entry.
            if (zipStream == null)
            {
                return null;
            }

            Stream result = null;
            using (ZipFile defaultFilesZip = ZipFile.Read(zipStream))
            {
                Version validVersion = new Version(0, 0, 0, 0);
                ZipEntry matchingEntry = null;
                foreach (ZipEntry entry in defaultFilesZip.Entries)
                {
                    if ((entry.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        continue;
                    }

                    // Entries are laid out as "<version>/<path>"; the part after the first slash
                    // is the archive path, and the first segment is parsed as a Version, which
                    // throws if a matching entry's folder name is not a version.
                    string entryFileName = entry.FileName.Substring(entry.FileName.IndexOf('/') + 1);

                    if (!entryFileName.Equals(absoluteFullName, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    Version entryVersion = new Version(entry.FileName.Split('/')[0]);
                    // Keeps the newest folder not above the requested version. Example: request
                    // "8.5.2" becomes 8.5.2.2147483647; folders 8.3.0, 8.5.0 and 8.6.0 holding the
                    // file give 8.5.0.
                    if (entryVersion > validVersion && entryVersion <= version)
                    {
                        validVersion = entryVersion;
                        matchingEntry = entry;
                    }
                }

                if (matchingEntry != null)
                {
                    // Copying into memory lets the result outlive the zip, which is disposed when
                    // the using block ends; the position is rewound so callers read from the
                    // start.
                    MemoryStream fileData = new MemoryStream();
                    matchingEntry.Extract(fileData);
                    fileData.Position = 0L;
                    result = fileData;
                }
            }

            zipStream.Dispose();

            if (result == null)
            {
                result = ReadDefaultFileFromLocal(actionParameter, controllerType, firmwareVersion);
            }

            return result;
        }

        public static DefaultFileProvider GetInstance(ICatalogService catalogService)
        {
            lock (lockObject)
            {
                // A call with a different catalog service replaces the shared instance; an
                // existing instance whose catalog service is null is kept and returned even if a
                // non-null one is passed.
                if (instance != null && instance.CatalogService != null && !instance.CatalogService.Equals(catalogService))
                {
                    return instance = new DefaultFileProvider(catalogService);
                }

                return instance ?? (instance = new DefaultFileProvider(catalogService));
            }
        }

        public ISchemaFileExporter CreateSchemaFileExporter(string controllerType, string firmwareVersion)
        {
            // The exporter gets the V or non-V Schemes zip path next to the executing assembly, or
            // null if that directory cannot be found.
            return new SchemaFileExporter(GetSchemaFilePath(controllerType))
            {
                FirmwareVersion = firmwareVersion,
                IncludeDependantSchemas = true
            };
        }

        public Stream GetSchemaFile(string fileName, string controllerType, string firmwareVersion)
        {
            // Reduces the name to a bare file name with an .xsd extension, e.g. "Steu\Foo.xml"
            // becomes "Foo.xsd".
            fileName = Path.GetFileName(Path.ChangeExtension(fileName, ".xsd"));
            string fileSystemPath = null;
            // Unlike GetSchemaFilePath, this looks beside the entry assembly, not the executing
            // one.
            string baseDirectoryPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            if (baseDirectoryPath != null)
            {
                string schemaFileName = controllerType.StartsWith("V", StringComparison.OrdinalIgnoreCase) ? "VKRCSchemes.zip" : "KRCSchemes.zip";
                fileSystemPath = Path.Combine(baseDirectoryPath, "Schemes\\" + schemaFileName);
                if (!File.Exists(fileSystemPath))
                {
                    logger.Warning("Default file provider could not locate schema zip file at " + fileSystemPath);
                    return null;
                }
            }

            var firmwareDependentKrcVersion = new Version(firmwareVersion);
            // Same widening as in GetDefaultFile so any revision in a matching version folder
            // counts; GetSchemaFileStream repeats the check but finds the revision already set.
            if (firmwareDependentKrcVersion.Revision < 1)
            {
                firmwareDependentKrcVersion = new Version(firmwareDependentKrcVersion.Major, firmwareDependentKrcVersion.Minor,
                                                          firmwareDependentKrcVersion.Build < 0 ? 0 : firmwareDependentKrcVersion.Build, Int32.MaxValue);
            }

            using (ZipFile schemaZipFile = ZipFile.Read(fileSystemPath))
            {
                // The returned stream is an in-memory copy, so disposing the zip here does not
                // affect it.
                return GetSchemaFileStream(schemaZipFile, fileName, firmwareDependentKrcVersion.ToString());
            }
        }

        internal static string GetFullName(string name, Version firmwareVersion)
        {
            // $machine.dat lives in different folders by firmware: 8.5 and above, including the
            // widened 8.5.0.2147483647, use the KRCSETUP path; older versions use the common KRC4
            // files folder.
            if (string.Equals(name, "KRC:\\STEU\\Mada\\$machine.dat", StringComparison.InvariantCultureIgnoreCase))
            {
                if (firmwareVersion >= new Version(8, 5))
                {
                    return @"INTERNAT\KRCSETUP\KRC\ROBOTER\KRC\Steu\Mada\$machine.dat";
                }

                return @"INTERNAT\MADA\KRC4\COMMON_FILES\Steu\$machine.dat";
            }

            if (name.StartsWith("Config:", StringComparison.OrdinalIgnoreCase))
            {
                // Replaces the 7-character "Config:" prefix, e.g. "Config:\User\a.xml" becomes
                // "INTERNAT\KRCSETUP\KRC\ROBOTER\Config\User\a.xml".
                return "INTERNAT\\KRCSETUP\\KRC\\ROBOTER\\Config" + name.Substring(7);
            }

            if (name.StartsWith("KRC:", StringComparison.OrdinalIgnoreCase))
            {
                // Same for the 4-character "KRC:" prefix; any other name is returned as given.
                return "INTERNAT\\KRCSETUP\\KRC\\ROBOTER\\KRC" + name.Substring(4);
            }

            return name;
        }

        internal static Stream GetSchemaFileStream(ZipFile schemaZipFile, string schemaFileName, string controllerVersion)
        {
            // Version.Parse throws on an unparseable controllerVersion rather than returning null.
            Version referingVersion = Version.Parse(controllerVersion);

            Version validVersion = new Version(0, 0, 0, 0);
            if (referingVersion.Revision < 1)
            {
                referingVersion = new Version(referingVersion.Major, referingVersion.Minor, referingVersion.Build < 0 ? 0 : referingVersion.Build, Int32.MaxValue);
            }
            ZipEntry result = null;
            foreach (ZipEntry entry in schemaZipFile.Entries)
            {
                if ((entry.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    continue;
                }

                string entryFileName = entry.FileName.Substring(entry.FileName.IndexOf('/') + 1);

                if (!entryFileName.Equals(schemaFileName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                Version tmpVersion = new Version(entry.FileName.Split('/')[0]);
                // Same newest-not-above selection as GetDefaultFile; a null result means no
                // version folder at or below the reference holds the file.
                if (tmpVersion > validVersion && tmpVersion <= referingVersion)
                {
                    validVersion = tmpVersion;
                    result = entry;
                }
            }

            if (result != null)
            {
                MemoryStream fileData = new MemoryStream();
                result.Extract(fileData);
                fileData.Position = 0L;
                return fileData;
            }

            return null;
        }

        internal Stream GetZipFileStreamFromCatalog(string zipFileName)
        {
            // Returns null when there is no catalog service, the catalog is not an IDomainRoot, or
            // its archive has no file of that name.
            if (CatalogService == null)
            {
                return null;
            }

            IDomainRoot catalog = CatalogService.GetCatalog("LandaliaControllers") as IDomainRoot;

            if (catalog == null)
            {
                return null;
            }

            var customFileArchive = catalog.CustomFileArchive;
            var hashFileResult = customFileArchive.GetFile(zipFileName);
            if (!hashFileResult.Exists)
            {
                return null;
            }

            // A compressed archive file is copied into an in-memory stream and the source stream
            // disposed; otherwise the open read stream is returned and the caller owns it.
            if ((hashFileResult.Attributes & FileAttributes.Compressed) == FileAttributes.Compressed)
            {
                using (Stream fileStream = hashFileResult.OpenRead())
                {
                    MemoryTributary ms = new MemoryTributary();
                    StreamCopy.CopyStream(fileStream, ms);
                    ms.Seek(0, SeekOrigin.Begin);
                    return ms;
                }
            }

            return hashFileResult.OpenRead();
        }

        internal Stream GetZipFileStreamFromDisc(string zipFileName)
        {
            string zipFilePath = Path.Combine(RootPath, zipFileName);
            if (!File.Exists(zipFilePath))
            {
                logger.Debug("Could not find ZIP-Archive with default files in '{0}'", zipFilePath);
                return null;
            }

            // Read-only stream owned by the caller; GetDefaultFile disposes it after reading the
            // zip.
            return new FileStream(zipFilePath, FileMode.Open, FileAccess.Read);
        }

        private string GetSchemaFilePath(string controllerType)
        {
            var resourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (resourcePath != null)
            {
                string schemasZipFile = controllerType.StartsWith("V", StringComparison.OrdinalIgnoreCase) ? "VKRCSchemes.zip" : "KRCSchemes.zip";
                return Path.Combine(resourcePath, "Schemes\\" + schemasZipFile);
            }

            return null;
        }

        /// <summary>
        /// Fallback layout: &lt;startup path&gt;\DefaultFileProvider\&lt;VKRC4 or
        /// KRC4&gt;\&lt;firmwareVersion as given&gt;\&lt;name without drive colon&gt;. Example:
        /// "KRC:\STEU\Mada\$machine.dat" at "8.5.2" for KRC4 resolves to
        /// ...\KRC4\8.5.2\KRC\STEU\Mada\$machine.dat.
        /// </summary>
        private Stream ReadDefaultFileFromLocal(string actionParameter, string controllerType, string firmwareVersion)
        {
            if (string.IsNullOrEmpty(firmwareVersion) || string.IsNullOrEmpty(actionParameter))
            {
                return null;
            }

            var filePath = Path.Combine(TheApplication.ApplicationStartupPath, "DefaultFileProvider");

            // Unlike the zip selection, this V test is case-sensitive, so a lower-case "vkrc4"
            // uses the KRC4 folder.
            if (controllerType != null && controllerType.StartsWith("V"))
            {
                filePath = Path.Combine(filePath, "VKRC4");
            }
            else
            {
                filePath = Path.Combine(filePath, "KRC4");
            }

            filePath = Path.Combine(filePath, firmwareVersion);
            var fileName = actionParameter;

            if(fileName.StartsWith("Config:", System.StringComparison.OrdinalIgnoreCase))
            {
                fileName = "Config" + fileName.Substring(7);
            }

            if (fileName.StartsWith("KRC:", System.StringComparison.OrdinalIgnoreCase))
            {
                fileName = "KRC" + fileName.Substring(4);
            }

            fileName = Path.Combine(filePath, fileName);

            if (!File.Exists(fileName))
            {
                return null;
            }

            return File.OpenRead(fileName);
        }
    }
}
