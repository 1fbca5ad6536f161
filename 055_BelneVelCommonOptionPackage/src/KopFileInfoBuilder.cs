using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using System;
using System.Collections.Generic;
using System.IO;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// Builder for kop files (<see cref="IKopFileInfo"/>) information.
    /// </summary>
    public class KopFileInfoBuilder : IKopFileInfoBuilder
    {
        /// <summary>
        /// Builds a <see cref="IKopFileInfo"/> with the given path.
        /// </summary>
        /// <param name="path">Path of the file for which a <see cref="IKopFileInfo"/> is to be built.</param>
        /// <returns>
        /// The built <see cref="IKopFileInfo"/> for the file in the given path.
        /// </returns>
        public IKopFileInfo BuildKopFileInfo(string path)
        {
            // Fails early, before the package is opened, when no file is found at the path.
            if (!File.Exists(path))
            {
                throw new ArgumentException("The .kop file must exist at the given path.", path);
            }

            var metaData = GetMetadata(path);
            if (metaData == null)
            {
                throw new InvalidOperationException("Could not acquire metadata");
            }
            // A build number of -1 marks a version read without a build part; setting it to 0
            // gives a full version, so "1.2" becomes "1.2.0".
            if (metaData.Version.Build == -1)
            {
                metaData.Version.Build = 0;
            }
            // Runs after the build number is set, so dependency updates see the completed version.
            DependencyManager.UpdateDependenciesIfRequired(metaData);
            return new KopFileInfo(metaData, path);
        }

        /// <summary>
        /// Gets the metadata of the kop file information at the given .kop file path.
        /// </summary>
        /// <param name="kopFilePath">The KOP file path.</param>
        /// <returns>Option data of the .kop file.</returns>
        private static OptionData GetMetadata(string kopFilePath)
        {
            // The metadata is read as the "metadata.xml" entry inside the package archive.
            var xml = ZipExtended.ReadZipEntryAsString(kopFilePath, "metadata.xml");
            if (xml == null)
            {
                // A missing entry is logged as a warning and null is returned instead of an
                // exception.
                MessageLogger.WriteWarning("Online", null, "Could not read metadata from selected OptionPackage", null);
                return null;
            }
            var metadata = DataContractSerializerHelper.DeserializeFromString<OptionData>(xml);

            // Unlike a missing entry, content that cannot be deserialized is treated as an error.
            if (metadata == null)
            {
                throw new InvalidOperationException("Could not acquire metadata");
            }
            // Replaced with an empty list so callers can enumerate dependent options without a
            // null check.
            if (metadata.DependentOptions == null)
            {
                metadata.DependentOptions = new List<string>();
            }
            return metadata;
        }
    }
}
