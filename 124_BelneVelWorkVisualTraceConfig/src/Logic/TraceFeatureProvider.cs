namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using JetBrains.Annotations;
    using BelneVel.Contracts.DeviceInfo;
    using BelneVel.Contracts.Trace.Model.Features;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.IO.Compression.Zip;
    using BelneVel.WorkVisual.Trace.Config.DataContracts;
    using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;

    /// <summary>
    /// With this class the TraceFeature data of a specific trace installation can be accessed. The access is based on controller specific files.
    /// </summary>
    public class TraceFeatureProvider : ITraceFeatureProvider
    {
        /// <summary>
        /// The <see cref="ITraceAccess{TraceFeatureData}"/>.
        /// </summary>
        [NotNull]
        private readonly ITraceAccess<TraceFeatureData> traceAccess;

        /// <summary>
        /// The file system access.
        /// </summary>
        [NotNull]
        private readonly IFileSystemAccess fileSystemAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceFeatureProvider"/> class.
        /// </summary>
        /// <param name="traceAccess">The <see cref="ITraceAccess{TraceFeatureData}"/>.</param>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="traceAccess"/> is <c>null</c>.
        /// The <paramref name="fileSystemAccess"/> is <c>null</c>.</exception>
        public TraceFeatureProvider([NotNull] ITraceAccess<TraceFeatureData> traceAccess, [NotNull] IFileSystemAccess fileSystemAccess)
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
        /// Gets the <see cref="DeserializationResultList{TraceFeature}"/>.
        /// </summary>
        /// <param name="dataDirectoryPath">The path to directory containing the file for trace features.</param>
        /// <param name="controllerVersion">The version of the hardware for which the requested trace features are required.</param>
        /// <param name="controllerType">The controller type.</param>
        /// <returns>Returns the <see cref="DeserializationResultList{TraceFeature}"/>.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="dataDirectoryPath"/> is <c>null</c>.
        /// The <paramref name="controllerVersion"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">The <paramref name="dataDirectoryPath"/> is empty.
        /// The <paramref name="controllerVersion"/> is empty.</exception>
        /// <exception cref="InvalidOperationException">The <paramref name="controllerType"/> must be <see cref="ControllerType.KSS"/> or <see cref="ControllerType.VSS"/>.</exception>
        public DeserializationResultList<TraceFeatureData> GetTraceFeatures([NotNull] string dataDirectoryPath, [NotNull] string controllerVersion, ControllerType controllerType)
        {
            if (dataDirectoryPath == null)
            {
                throw new ArgumentNullException("dataDirectoryPath");
            }

            if (dataDirectoryPath == string.Empty)
            {
                throw new ArgumentException("dataDirectoryPath must not be empty.");
            }

            if (controllerVersion == null)
            {
                throw new ArgumentNullException("controllerVersion");
            }

            if (controllerVersion == string.Empty)
            {
                throw new ArgumentException("controllerVersion must not be empty.");
            }

            // The result always has at least one entry when the archive is missing or has no
            // matching files, so callers can read the reason from the first entry.
            var result = new DeserializationResultList<TraceFeatureData>();

            // The helper chooses the feature archive by controller type; the documented exception
            // for an unknown controller type comes from it.
            var zipFileFullPath = TraceProviderHelper.BuildFeatureZipFilePathForControllerType(controllerType, dataDirectoryPath);

            if (!this.fileSystemAccess.FileExists(zipFileFullPath))
            {
                result.DeserializationResults = new[] { new DeserializationResult<TraceFeatureData> { ErrorType = DeserializationErrorType.TraceFeatureZipFileNotFound } };
                return result;
            }

            // The schema name is worked out before the archive is opened; if it is empty or absent
            // no entry matches, and the features load without validation while SchemaFound stays
            // false.
            var schemaFileName = TraceProviderHelper.GetRelevantSchemaFilePath(zipFileFullPath, controllerVersion, "TraceFeatures.xsd");

            using (var inputStream = new FileStream(zipFileFullPath, FileMode.Open, FileAccess.Read))
            {
                using (var zipFile = ZipFile.Read(inputStream))
                {
                    var matchingTraceFeatureFilesInZip = TraceProviderHelper.GetMatchingFiles(zipFile.EntryFileNames.Where(f => f.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase)).ToList(), controllerVersion).ToList();
                    // An archive with no .xml entries for this version is reported as
                    // NoTraceFeatureFound, not as an empty list.
                    if (!matchingTraceFeatureFilesInZip.Any())
                    {
                        result.DeserializationResults = new[] { new DeserializationResult<TraceFeatureData> { ErrorType = DeserializationErrorType.NoTraceFeatureFound } };
                        return result;
                    }

                    // Load the schemas
                    var schemaEntry = zipFile.Entries.FirstOrDefault(e => e.FileName.Equals(schemaFileName));

                    System.Xml.Schema.XmlSchemaSet traceFeatureSchemaSet = null;
                    if (schemaEntry != null)
                    {
                        traceFeatureSchemaSet = TraceProviderHelper.CreateXmlSchemaSet(schemaEntry);
                        result.SchemaFound = true;
                    }

                    // ToList must run here, because the iterator reads entries lazily and needs
                    // the archive that is closed when the using block ends.
                    result.DeserializationResults = GetTraceFeaturesFromZip(this.traceAccess, matchingTraceFeatureFilesInZip, zipFile, traceFeatureSchemaSet).ToList();
                }
            }

            return result;
        }

        private static IEnumerable<DeserializationResult<TraceFeatureData>> GetTraceFeaturesFromZip(ITraceAccess<TraceFeatureData> traceAccess, IEnumerable<string> matchingTraceFeatureFilesInZip, ZipFile zipFile, System.Xml.Schema.XmlSchemaSet traceFeatureSchemaSet)
        {
            // Load the data of the files, it must be here because the access to the entries must be here.
            foreach (var matchingFile in matchingTraceFeatureFilesInZip)
            {
                var zipEntry = zipFile.Entries.FirstOrDefault(e => e.FileName.Equals(matchingFile));
                if (zipEntry != null)
                {
                    // Each entry is fully read in Load before the memory stream is disposed when
                    // the iterator resumes.
                    using (Stream traceStream = new MemoryStream())
                    {
                        zipEntry.Extract(traceStream);
                        traceStream.Position = 0;

                        yield return traceAccess.Load(traceStream, traceFeatureSchemaSet);
                    }
                }
            }
        }
    }
}
