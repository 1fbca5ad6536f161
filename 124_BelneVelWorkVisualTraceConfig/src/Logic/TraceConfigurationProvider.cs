namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Schema;
    using JetBrains.Annotations;
    using BelneVel.AtomsServices.OptionHandling.DependencyNode;
    using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
    using BelneVel.Contracts.DeviceInfo;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.IO.Compression.Zip;
    using BelneVel.WorkVisual.Trace.Config.DataContracts;
    using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
    using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;

    /// <summary>
    /// Provider handling specific tasks concerning the usage of Configuration data.
    /// </summary>
    public class TraceConfigurationProvider : ITraceConfigurationProvider
    {
        /// <summary>
        /// The <see cref="ITraceAccess{TraceData}"/> for Configuration.
        /// </summary>
        [NotNull]
        private readonly ITraceAccess<TraceConfiguration> traceAccess;

        /// <summary>
        /// The <see cref="IFileSystemAccess"/> for directory related access.
        /// </summary>
        [NotNull]
        private readonly IFileSystemAccess fileSystemAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceConfigurationProvider"/> class.
        /// </summary>
        /// <param name="traceAccess">The <see cref="ITraceAccess{TraceConfiguration}"/> for data access.</param>
        /// <param name="fileSystemAccess">The <see cref="IFileSystemAccess"/> for directory objects.</param>
        /// <exception cref="ArgumentNullException">The <see cref="ITraceAccess{TraceConfiguration}"/> or <see cref="IFileSystemAccess"/> is <c>null</c>.</exception>
        public TraceConfigurationProvider([NotNull] ITraceAccess<TraceConfiguration> traceAccess, [NotNull] IFileSystemAccess fileSystemAccess)
        {
            if (traceAccess == null)
            {
                throw new ArgumentNullException("traceAccess");
            }

            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException("fileSystemAccess");
            }

            this.traceAccess = traceAccess;
            this.fileSystemAccess = fileSystemAccess;
        }

        /// <summary>
        /// Deletes the user specified trace configuration XML file with the specified file path.
        /// </summary>
        /// <param name="fileFullPath">The full file path to the are according trace config file.</param>
        /// <returns><c>true</c> if the file could be deleted; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="fileFullPath"/> is <c>null</c>.</exception>
        public bool Delete(string fileFullPath)
        {
            if (fileFullPath == null)
            {
                throw new ArgumentNullException("fileFullPath");
            }

            return this.traceAccess.Delete(fileFullPath);
        }

        /// <summary>
        /// Gets the trace configuration information data.
        /// </summary>
        /// <param name="dataDirectoryPath">The data directory path.</param>
        /// <param name="dataTemplateDirectoryPath">The corresponding template directory path.</param>
        /// <param name="controllerVersion">The controller version.</param>
        /// <param name="controllerType">The controller type.</param>
        /// <param name="optionPackageDirectoryPath">The folder which contains the option specific traceConfigurations.</param>
        /// <param name="currentTraceConfigurationSchemaFilePath">The current configuration schema file path.</param>
        /// <returns>The <see cref="TraceConfigurationFileInformation"/> for all valid trace configurations.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="currentTraceConfigurationSchemaFilePath"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">The <paramref name="dataDirectoryPath"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">The <paramref name="dataTemplateDirectoryPath"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">The <paramref name="controllerVersion"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">The <paramref name="optionPackageDirectoryPath"/> is <c>null</c> or empty.</exception>
        /// <exception cref="InvalidOperationException">The <paramref name="controllerType"/> must be <see cref="ControllerType.KSS"/> or <see cref="ControllerType.VSS"/>.</exception>
        /// <remarks>The currently needed trace configuration schema file will be found in the data template directory. The trace configuration template zip file will also be found 
        /// in the data template directory. The specific template depends on the given controller type.</remarks>
        public IList<TraceConfigurationFileInformation> GetTraceConfigurationInformationData(
            [NotNull] string dataDirectoryPath,
            [NotNull] string dataTemplateDirectoryPath,
            [NotNull] string controllerVersion,
            ControllerType controllerType,
            [NotNull] string optionPackageDirectoryPath,
            [NotNull] string currentTraceConfigurationSchemaFilePath)
        {
            // An unknown controller type is not checked with the other arguments; it throws
            // InvalidOperationException later, when the archive path is built.
            if (string.IsNullOrEmpty(dataDirectoryPath))
            {
                throw new ArgumentException("dataDirectoryPath is null or empty");
            }

            if (string.IsNullOrEmpty(dataTemplateDirectoryPath))
            {
                throw new ArgumentException("dataTemplateDirectoryPath is null or empty");
            }

            if (string.IsNullOrEmpty(controllerVersion))
            {
                throw new ArgumentException("controllerVersion is null or empty");
            }

            if (string.IsNullOrEmpty(optionPackageDirectoryPath))
            {
                throw new ArgumentException("optionPackageDirectoryPath is null or empty");
            }

            if (currentTraceConfigurationSchemaFilePath == null)
            {
                throw new ArgumentNullException("currentTraceConfigurationSchemaFilePath");
            }

            // The result keeps source order: user profiles first, then template archive profiles,
            // then option package profiles; nothing is de-duplicated, so the same name can appear
            // more than once.
            var traceConfigurationFiles = new List<TraceConfigurationFileInformation>();

            // Check possible user specific profiles only if the directory job-data is existent.
            if (this.fileSystemAccess.DirectoryExists(dataDirectoryPath))
            {
                // User profiles are listed by file name only and are not parsed or schema-checked
                // here, so a broken file still appears in the list.
                traceConfigurationFiles.AddRange(LoadUserSpecificTraceConfigurations(dataDirectoryPath));
            }

            // Always load the Landalia profiles from the zip file.
            var zipFileFullPath = GetZipFileFullPath(controllerType, dataTemplateDirectoryPath);

            // A missing template archive is not an error here; the list simply holds no Landalia
            // entries.
            if (this.fileSystemAccess.FileExists(zipFileFullPath))
            {
                // The enumeration is lazy, so the archive is opened only when AddRange walks it
                // and is closed once the walk ends.
                traceConfigurationFiles.AddRange(LoadLandaliaTraceConfigurations(controllerVersion, zipFileFullPath));
            }

            // Check possible option dependent profiles only if the directory options is existent.
            if (this.fileSystemAccess.DirectoryExists(optionPackageDirectoryPath))
            {
                // Option profiles are parsed against the current schema file path and only those
                // that load without error are kept.
                traceConfigurationFiles.AddRange(LoadOptionDependantTraceConfigurations(optionPackageDirectoryPath, controllerVersion, controllerType, currentTraceConfigurationSchemaFilePath));
            }

            return traceConfigurationFiles;
        }

        /// <summary>
        /// Gets the relevant trace configuration schema file path.
        /// </summary>
        /// <param name="dataDirectoryPath">The data directory path.</param>
        /// <param name="controllerVersion">The controller version.</param>
        /// <param name="controllerType">The controller type.</param>
        /// <returns>The relevant trace configuration schema file path.</returns>
        /// <exception cref="ArgumentNullException">One or more mandatory arguments is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">The <paramref name="dataDirectoryPath"/> is empty.
        /// The <paramref name="controllerVersion"/> is empty.</exception>
        /// <exception cref="InvalidOperationException">The <paramref name="controllerType"/> must be <see cref="ControllerType.KSS"/> or <see cref="ControllerType.VSS"/>.</exception>
        public string GetTraceConfigurationSchemaFilePath(
            [NotNull] string dataDirectoryPath,
            [NotNull] string controllerVersion,
            ControllerType controllerType)
        {
            if (dataDirectoryPath == null)
            {
                throw new ArgumentNullException("dataDirectoryPath");
            }

            if (dataDirectoryPath == string.Empty)
            {
                throw new ArgumentException("dataDirectoryPath must not be empty");
            }

            if (controllerVersion == null)
            {
                throw new ArgumentNullException("controllerVersion");
            }

            if (controllerVersion == string.Empty)
            {
                throw new ArgumentException("controllerVersion must not be empty.");
            }

            // An empty string, never null, is the only result when there is no archive or no
            // matching schema in it.
            var traceConfigurationSchemaFilePath = string.Empty;

            var traceConfigZipFileFullPath = GetZipFileFullPath(controllerType, dataDirectoryPath);

            if (!this.fileSystemAccess.FileExists(traceConfigZipFileFullPath))
            {
                return traceConfigurationSchemaFilePath;
            }

            // The schema is looked up inside the controller type's template archive for this
            // controller version, not in the data directory itself.
            traceConfigurationSchemaFilePath = TraceProviderHelper.GetRelevantSchemaFilePath(traceConfigZipFileFullPath, controllerVersion, "Tracedef.xsd");

            if (!string.IsNullOrEmpty(traceConfigurationSchemaFilePath))
            {
                return traceConfigurationSchemaFilePath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Loads a trace configuration specified by the given file full path.
        /// </summary>
        /// <param name="dataDirectoryPath">The data directory path.</param>
        /// <param name="dataTemplateDirectoryPath">The corresponding template directory path.</param>
        /// <param name="filePath">The path to the trace configuration file.</param>
        /// <param name="traceConfigurationType">The type of the trace configuration.</param>
        /// <param name="controllerType">The controller type.</param>
        /// <param name="schemaFileName">Name of the schema file for which is searched.</param>
        /// <returns>The <see cref="DeserializationResult{TraceConfiguration}" /> .</returns>
        /// <exception cref="ArgumentNullException">One of the mandatory arguments is <c>null</c> (<paramref name="dataDirectoryPath"/>, <paramref name="dataTemplateDirectoryPath"/>, <paramref name="filePath"/>, <paramref name="schemaFileName"/>).</exception>
        /// <exception cref="ArgumentException">The <paramref name="dataDirectoryPath"/> is empty.
        /// The <paramref name="dataTemplateDirectoryPath"/> is empty.
        /// The <paramref name="filePath"/> is empty.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The <paramref name="traceConfigurationType"/> doesn't match to the enumeration.</exception>
        /// <exception cref="InvalidOperationException">The <paramref name="controllerType" /> must be <see cref="ControllerType.KSS" /> or <see cref="ControllerType.VSS" />.</exception>
        public DeserializationResult<TraceConfiguration> Load(
            [NotNull] string dataDirectoryPath,
            [NotNull] string dataTemplateDirectoryPath,
            string filePath,
            TraceConfigurationType traceConfigurationType,
            ControllerType controllerType,
            string schemaFileName)
        {
            if (dataDirectoryPath == null)
            {
                throw new ArgumentNullException("dataDirectoryPath");
            }

            if (dataDirectoryPath == string.Empty)
            {
                throw new ArgumentException("dataDirectoryPath must not be empty");
            }

            if (dataTemplateDirectoryPath == null)
            {
                throw new ArgumentNullException("dataTemplateDirectoryPath");
            }

            if (dataTemplateDirectoryPath == string.Empty)
            {
                throw new ArgumentException("dataTemplateDirectoryPath must not be empty");
            }

            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            if (filePath == string.Empty)
            {
                throw new ArgumentException("filePath must not be empty.");
            }

            if (schemaFileName == null)
            {
                throw new ArgumentNullException("schemaFileName");
            }

            // The archive path is built before the file type is examined, so an unknown controller
            // type throws even for user or option files that do not need the archive.
            var zipFileFullPath = GetZipFileFullPath(controllerType, dataTemplateDirectoryPath);

            // the trace configuration file can be loaded even if there is no template zip file
            if (!this.fileSystemAccess.FileExists(zipFileFullPath))
            {
                // Without an archive no schema set exists, so the file is loaded with a null
                // schema; Landalia profiles live only in the archive and fall to the default
                // branch.
                DeserializationResult<TraceConfiguration> traceConfigurationResult;
                switch (traceConfigurationType)
                {
                    case TraceConfigurationType.UserSpecific:
                        traceConfigurationResult = LoadUserSpecificTraceConfiguration(dataDirectoryPath, filePath, null);
                        break;
                    case TraceConfigurationType.OptionDependent:
                        traceConfigurationResult = LoadOptionDependantTraceConfiguration(filePath, null);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("traceConfigurationType");
                }

                // A load that would otherwise count as clean is marked TraceConfigZipFileNotFound
                // so the caller learns it was not schema-checked; an earlier error is kept as it
                // is.
                if (traceConfigurationResult.ErrorType == DeserializationErrorType.None)
                {
                    traceConfigurationResult.ErrorType = DeserializationErrorType.TraceConfigZipFileNotFound;
                }

                return traceConfigurationResult;
            }

            using (var zipStream = new FileStream(zipFileFullPath, FileMode.Open, FileAccess.Read))
            {
                using (var zipFile = ZipFile.Read(zipStream))
                {
                    // The schema is matched by exact, case-sensitive entry name; if it is missing
                    // the schema set stays null and the user and option loaders report
                    // SchemaFileNotFound.
                    var schemaEntry = zipFile.Entries.FirstOrDefault(e => e.FileName.Equals(schemaFileName));

                    XmlSchemaSet schemaSet = null;
                    if (schemaEntry != null)
                    {
                        schemaSet = TraceProviderHelper.CreateXmlSchemaSet(schemaEntry);
                    }

                    // Every branch returns while the archive is still open, because the Landalia
                    // loader reads its entry from the open archive.
                    switch (traceConfigurationType)
                    {
                        case TraceConfigurationType.Landalia:
                            return LoadLandaliaTraceConfiguration(filePath, zipFile, schemaSet);
                        case TraceConfigurationType.OptionDependent:
                            return LoadOptionDependantTraceConfiguration(filePath, schemaSet);
                        case TraceConfigurationType.UserSpecific:
                            return LoadUserSpecificTraceConfiguration(dataDirectoryPath, filePath, schemaSet);
                        default:
                            throw new ArgumentOutOfRangeException("traceConfigurationType");
                    }
                }
            }
        }

        /// <summary>
        /// Loads a trace configuration specified by the given stream.
        /// </summary>
        /// <param name="traceStream">The trace configuration file stream.</param>
        /// <returns>A <see cref="DeserializationResult{TraceConfiguration}"/> containing all information about the trace configuration.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="traceStream"/> is <c>null</c>.</exception>
        public DeserializationResult<TraceConfiguration> Load(Stream traceStream)
        {
            if (traceStream == null)
            {
                throw new ArgumentNullException("traceStream");
            }

            // No schema is given, so the stream is parsed without validation.
            return this.traceAccess.Load(traceStream, null);
        }

        /// <summary>
        /// Only KSS and VSS have a template archive; any other controller type throws
        /// InvalidOperationException.
        /// </summary>
        private static string GetZipFileFullPath(ControllerType controllerType, string dataTemplateDirectoryPath)
        {
            string zipFileFullPath;
            switch (controllerType)
            {
                case ControllerType.KSS:
                    zipFileFullPath = Path.Combine(dataTemplateDirectoryPath, "TraceConfigurationFiles.zip");
                    break;
                case ControllerType.VSS:
                    zipFileFullPath = Path.Combine(dataTemplateDirectoryPath, "TraceConfigurationFilesVSS.zip");
                    break;
                default:
                    throw new InvalidOperationException("controllerType must be KSS or VSS");
            }

            return zipFileFullPath;
        }

        private static IEnumerable<TraceConfigurationFileInformation> LoadLandaliaTraceConfigurations(string controllerVersion, string zipFileFullPath)
        {
            using (var inputStream = new FileStream(zipFileFullPath, FileMode.Open, FileAccess.Read))
            {
                using (var zipFile = ZipFile.Read(inputStream))
                {
                    // Only .xml entries, compared case-insensitively, are passed to the version
                    // matcher, so the schema entries in the archive never reach the list.
                    var matchingTemplateDataFiles = TraceProviderHelper.GetMatchingFiles(zipFile.EntryFileNames.Where(f => f.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase)).ToList(), controllerVersion).ToList();

                    foreach (var matchingFile in matchingTemplateDataFiles)
                    {
                        // The entry is searched again by exact name; a name returned by the
                        // matcher that has no entry is skipped instead of raising an error.
                        var zipEntry = zipFile.Entries.FirstOrDefault(e => e.FileName.Equals(matchingFile));
                        if (zipEntry != null)
                        {
                            var name = RemoveTraceConfigurationFileExtension(Path.GetFileName(zipEntry.FileName));

                            // The full entry name, which may include a folder inside the archive,
                            // becomes the path; Load later finds the entry by this exact name.
                            yield return new TraceConfigurationFileInformation(zipEntry.FileName, name, TraceConfigurationType.Landalia);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only a trailing .xml in any letter case is stripped, so "A.XML" gives "A" and "A.txt"
        /// stays "A.txt"; null or empty gives an empty string.
        /// </summary>
        private static string RemoveTraceConfigurationFileExtension(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            if (name.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
            {
                name = Path.GetFileNameWithoutExtension(name);
            }

            return name;
        }

        private static IEnumerable<string> FilterOptionDependentTraceConfigurations(IEnumerable<string> optionDependentFiles, string version, ControllerType controllerType)
        {
            // The paths serve both as reference objects and as file paths, so each match maps
            // straight back to its path through ReferenceClass.
            var fileInfos = new DependencyFileInfoBuilder().BuildDependencyFileInfoContainersFromReferenceObjectsAndFilePaths(optionDependentFiles, optionDependentFiles).ToList();

            // Filtering by controller version and type decides which option files are even parsed.
            var matchedFiles = new DependencyFileInformationMatcher().GetMatchingDependencyFileInformations(fileInfos, version, controllerType, null);
            return matchedFiles.Select(p => p.ReferenceClass);
        }

        private DeserializationResult<TraceConfiguration> LoadOptionDependantTraceConfiguration(string filePath, XmlSchemaSet traceConfigurationSchemaSet)
        {
            // Load the trace configuration.
            return this.LoadTraceConfigurationCore(traceConfigurationSchemaSet, filePath);
        }

        private IEnumerable<TraceConfigurationFileInformation> LoadOptionDependantTraceConfigurations(string optionDataDirectoryPath, string version, ControllerType controllerType, string currentTraceConfigurationSchemaFilePath)
        {
            var optionFolders = this.fileSystemAccess.GetDirectories("*", optionDataDirectoryPath, SearchOption.TopDirectoryOnly);
            foreach (var optionFolder in optionFolders)
            {
                // The top-level option folder name becomes the grouping identifier, even for files
                // found in its subfolders.
                var groupingIdentifier = Path.GetFileName(optionFolder);

                // Subfolders are searched recursively, so nested profiles are found too, and they
                // are filtered per option folder.
                var traceConfigFilesFromSameOption = FilterOptionDependentTraceConfigurations(this.fileSystemAccess.GetFiles(optionFolder, "*{0}".FormatInvariant(".xml"), SearchOption.AllDirectories), version, controllerType);
                foreach (var traceConfigFile in traceConfigFilesFromSameOption)
                {
                    var name = Path.GetFileName(traceConfigFile);

                    var traceConfiguration = this.traceAccess.Load(traceConfigFile, currentTraceConfigurationSchemaFilePath);
                    // Profiles that fail to parse or validate are dropped without a report, so the
                    // caller only ever sees valid option profiles.
                    if (traceConfiguration.ErrorType == DeserializationErrorType.None && traceConfiguration.DeserializedObject != null)
                    {
                        yield return new TraceConfigurationFileInformation(traceConfigFile, RemoveTraceConfigurationFileExtension(name), TraceConfigurationType.OptionDependent)
                        {
                            GroupingIdentifier = groupingIdentifier
                        };
                    }
                }
            }
        }

        private DeserializationResult<TraceConfiguration> LoadLandaliaTraceConfiguration(string filePath, ZipFile zipFile, XmlSchemaSet schemaSet)
        {
            var result = new DeserializationResult<TraceConfiguration>();

            var entry = zipFile.Entries.FirstOrDefault(e => e.FileName.Equals(filePath));
            if (entry == null)
            {
                result.ErrorType = DeserializationErrorType.TraceConfigNotFound;
                return result;
            }

            using (var fileStream = new MemoryStream())
            {
                // The entry is extracted into memory and rewound to position 0; without the rewind
                // the parser would start at the end and read nothing.
                entry.Extract(fileStream);

                fileStream.Position = 0;

                var configuration = this.traceAccess.Load(fileStream, schemaSet);
                // The error type is copied even when an object was produced, so a document that
                // parses but fails validation still carries its error.
                if (configuration.DeserializedObject != null)
                {
                    result.DeserializedObject = configuration.DeserializedObject;
                }

                result.ErrorType = configuration.ErrorType;
            }

            return result;
        }

        private DeserializationResult<TraceConfiguration> LoadUserSpecificTraceConfiguration(string dataDirectoryPath, string filePath, XmlSchemaSet schemaSet)
        {
            // A file path given as an absolute path takes over in Path.Combine, so full paths
            // still work here.
            var fileName = Path.Combine(dataDirectoryPath, filePath);

            return this.LoadTraceConfigurationCore(schemaSet, fileName);
        }

        private DeserializationResult<TraceConfiguration> LoadTraceConfigurationCore(XmlSchemaSet schemaSet, string userSpecificFileFullPath)
        {
            var result = new DeserializationResult<TraceConfiguration>();

            // If the file exists do the parsing...
            if (this.fileSystemAccess.FileExists(userSpecificFileFullPath))
            {
                var trace = this.traceAccess.Load(userSpecificFileFullPath, schemaSet);
                if (trace.DeserializedObject != null)
                {
                    result.DeserializedObject = trace.DeserializedObject;
                }

                // Determine the result of the parse.
                if (trace.ErrorType != DeserializationErrorType.None)
                {
                    result.ErrorType = trace.ErrorType;
                }
                else if (schemaSet == null)
                {
                    result.ErrorType = DeserializationErrorType.SchemaFileNotFound;
                }
                else
                {
                    result.ErrorType = DeserializationErrorType.None;
                }
            }
            else
            {
                // A missing file gives TraceConfigNotFound with no object, and the parser is never
                // called.
                result.ErrorType = DeserializationErrorType.TraceConfigNotFound;
            }

            return result;
        }

        private IEnumerable<TraceConfigurationFileInformation> LoadUserSpecificTraceConfigurations(string dataDirectoryPath)
        {
            // Only the top level is searched, unlike option folders, and the entries hold file
            // names only, which Load later joins with the data directory.
            var files = this.fileSystemAccess.GetFiles(dataDirectoryPath, "*{0}".FormatInvariant(".xml"), SearchOption.TopDirectoryOnly);

            foreach (var file in files)
            {
                var name = Path.GetFileName(file);

                yield return new TraceConfigurationFileInformation(name, RemoveTraceConfigurationFileExtension(name), TraceConfigurationType.UserSpecific);
            }
        }
    }
}
