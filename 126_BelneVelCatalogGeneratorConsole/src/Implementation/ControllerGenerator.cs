namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Reads what the controller catalog is built from: the configuration of the default files in
    /// the source directory and the releases found in a repository's source directory.
    /// </summary>
    internal static class ControllerGenerator
    {
        /// <summary>
        /// Name of the configuration file in the source directory
        /// </summary>
        internal const string ConfigurationFileName = "ControllerGenerator.xml";

        /// <summary>
        /// Reads the configuration file of the source directory.
        /// </summary>
        internal static Configuration.Controller.Configuration LoadConfiguration([NotNull] IFileSystemAccess fileSystem, [NotNull] string sourceDirectory)
        {
            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");
            if (string.IsNullOrEmpty(sourceDirectory))
                throw new ArgumentNullException("sourceDirectory");

            var path = Path.Combine(sourceDirectory, ConfigurationFileName);
            if (!fileSystem.FileExists(path))
            {
                throw new FileNotFoundException("Configuration of the controller catalog not found.", path);
            }

            using (var stream = fileSystem.OpenFile(path, FileAccess.Read))
            {
                return (Configuration.Controller.Configuration)new XmlSerializer(typeof(Configuration.Controller.Configuration)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Finds the releases below a source directory: each folder named after a version
        /// ("v8.5.7") holds one folder per build ("45"); the release 8.5.7.45 is that build folder.
        /// Folders of other names are skipped.
        /// </summary>
        internal static Dictionary<Version, string> GetAvailableVersions([NotNull] IFileSystemAccess fileSystem, [NotNull] ITraceLogger logger, [NotNull] string path)
        {
            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");
            if (logger == null)
                throw new ArgumentNullException("logger");
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");

            var result = new Dictionary<Version, string>();
            foreach (var versionDirectory in fileSystem.GetDirectories(path, "*", SearchOption.TopDirectoryOnly))
            {
                foreach (var buildDirectory in fileSystem.GetDirectories(versionDirectory, "*", SearchOption.TopDirectoryOnly))
                {
                    Version version;
                    if (CollectDefaultFiles.TryParseVersion(Path.GetFileName(versionDirectory), Path.GetFileName(buildDirectory), out version))
                    {
                        logger.Info("Release {0} in {1}", version, buildDirectory);
                        result[version] = buildDirectory;
                    }
                    else
                    {
                        logger.Warning("Skipped folder {0}: no release", buildDirectory);
                    }
                }
            }

            return result;
        }
    }
}
