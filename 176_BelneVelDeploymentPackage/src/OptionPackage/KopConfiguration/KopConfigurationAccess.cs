/*
 * Reads and writes the `~config.xml` configuration of a KOP package, either from inside a `.kop`
 * archive or from an unpacked folder. `Load` tries the archive first when the path has the `.kop`
 * extension, then the folder, and otherwise logs an optional warning and returns an empty
 * container, so callers never receive null. Both readers return an empty container when the file
 * is absent and the schema version is below `NewStructuresSchemaVersion`, and null when it is not,
 * so `Load` can move on to the next source. `ReadContent` turns any deserialization failure into a
 * logged error plus an empty container. `KopConfigurationContainer` creates its lists and COM
 * configuration lazily, so readers of its properties never see null.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BelneVel.Contracts.DeviceInfo.Templates;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage.ComRegistry;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

namespace BelneVel.DeploymentPackage.OptionPackage.KopConfiguration
{
    public class KopConfigurationAccess : IKopConfigurationAccess
    {
        public const string ConfigurationFileName = "~config.xml";
        
        /// <inheritdoc />
        public KopConfigurationContainer Load(string kopRootPath, string schemaVersion, bool verbose)
        {
            if (kopRootPath == default(string))
            {
                throw new ArgumentNullException(nameof(kopRootPath));
            }

            if (string.IsNullOrEmpty(schemaVersion))
            {
                schemaVersion = "1.0.0.0";
            }

            // is KOP file structure
            if (Path.GetExtension(kopRootPath).Equals(".kop"))
            {
                // The extension check uses case-sensitive ordinal string equality, so `pkg.KOP`
                // skips this branch and is only tried as a directory.
                KopConfigurationContainer kopConfigurationContainer =  LoadKopConfigurationContainerFromKop(kopRootPath, schemaVersion);
                // Null here means the archive has no usable config entry and the schema is new, so
                // control falls through to the directory check.
                if (kopConfigurationContainer != null)
                {
                    return kopConfigurationContainer;
                }
            }

            // is KOP folder structure
            if (Directory.Exists(kopRootPath))
            {
                KopConfigurationContainer kopConfigurationContainer = LoadKopConfigurationContainerFromFile(kopRootPath, schemaVersion);
                if (kopConfigurationContainer != null)
                {
                    return kopConfigurationContainer;
                }
            }

            // no config file found and can't occur in an old KOP schema version
            if (verbose)
            {
                MessageLogger.WriteWarning("General", "KopConfigurationFileMissing", "BelneVel.OptionPackageEditor.Common");
            }

            // kop configuration container should never return null
            return new KopConfigurationContainer();
        }

        /// <inheritdoc />
        public void Save(string kopRootPath, KopConfigurationContainer kopConfigurationContainer)
        {
            if (kopRootPath == default(string))
            {
                throw new ArgumentNullException(nameof(kopRootPath));
            }

            if (kopConfigurationContainer == default(KopConfigurationContainer))
            {
                throw new ArgumentNullException(nameof(kopConfigurationContainer));
            }

            if (!Directory.Exists(kopRootPath))
            {
                throw new InvalidOperationException("The KOP root path is not valid.");
            }

            string configFilePath = Path.Combine(kopRootPath, ConfigurationFileName);
            // Setting the Specified flag makes `XmlSerializer` emit `IgnoreFileHistoryOnUpdate`
            // for every entry, with whatever value the entry currently holds.
            foreach (UserFilesConfiguration config in kopConfigurationContainer.UserFilesConfigurations.Where(config => !config.IgnoreFileHistoryOnUpdateSpecified))
            {
                config.IgnoreFileHistoryOnUpdateSpecified = true;
            }
            
            XmlSerializerHelper.SerializeToFile(kopConfigurationContainer, configFilePath);
        }

        /// <summary>
        /// Reads the config from an unpacked package folder, sharing the missing-file rule with the
        /// archive reader.
        /// </summary>
        private static KopConfigurationContainer LoadKopConfigurationContainerFromFile(string kopRootPath, string schemaVersion)
        {
            string configFilePath = Path.Combine(kopRootPath, ConfigurationFileName);
            
            KopConfigurationContainer kopConfigurationContainer;
            if (File.Exists(configFilePath))
            {
                using (FileStream fileSource = File.OpenRead(configFilePath))
                {
                    kopConfigurationContainer = ReadContent(fileSource);
                }
            }
            else 
            {
                // if schema version is new enough and no config file is found, the file must be deleted later on
                if (new Version(schemaVersion) < Dependencies.Constants.NewStructuresSchemaVersion)
                {
                    // Old schema versions had no config file, so a missing file is normal and
                    // yields empty defaults.
                    return new KopConfigurationContainer();
                }
                // Null tells `Load` the file should exist but does not, which leads to the warning
                // and an empty container.
                return null;
            }

            return kopConfigurationContainer;
        }

        private static KopConfigurationContainer LoadKopConfigurationContainerFromKop(string kopRootPath, string schemaVersion)
        {
            // A null stream or a zero-length entry is handled like a missing config file.
            using (Stream fileSource = ZipExtended.ReadZipEntry(kopRootPath, ConfigurationFileName))
            {
                if (fileSource != default(Stream) && fileSource.Length > 0)
                {
                    return ReadContent(fileSource);
                }

                // if schema version is new enough and no config file is found, the file must be deleted later on
                if (new Version(schemaVersion) < Dependencies.Constants.NewStructuresSchemaVersion)
                {
                    return new KopConfigurationContainer();
                }
            }

            return null;
        }

        private static KopConfigurationContainer ReadContent(Stream stream)
        {
            try
            {
                KopConfigurationContainer configContainer = XmlSerializerHelper.DeserializeFromStream<KopConfigurationContainer>(stream, false);
                // Entries whose XML lacked the flag get `IgnoreFileHistoryOnUpdate` set to true
                // but keep Specified false. `Save` later sets Specified, so a load-then-save round
                // trip writes true for them.
                foreach (UserFilesConfiguration userFileConfig in configContainer.UserFilesConfigurations.Where(userFileConfig => !userFileConfig.IgnoreFileHistoryOnUpdateSpecified))
                {
                    userFileConfig.IgnoreFileHistoryOnUpdate = true;
                }
                return configContainer;
            }
            catch (Exception ex)
            {
                // Any exception, such as malformed XML, is logged with its message, and an empty
                // container is returned so loading can continue.
                MessageLogger.WriteError("General", "KopConfigurationFileDeserializeException", "BelneVel.OptionPackageEditor.Common", ex.Message);
                MessageLogger.WriteWarning("General", "KopConfigurationFileWrongFormat", "BelneVel.OptionPackageEditor.Common");
                return new KopConfigurationContainer();
            }
        }
    }

    /// <summary>
    /// XML root type for `~config.xml`; each getter creates an empty instance on first access, and
    /// assigning null just resets that property to lazy creation.
    /// </summary>
    [XmlRoot("KopConfigurationContainer")]
    public class KopConfigurationContainer
    {
        private COMRegistryConfiguration comRegistryConfiguration;
        private System.Collections.Generic.List<ExternalToolMetaData> externalTools;
        private System.Collections.Generic.List<Template> templates;
        private System.Collections.Generic.List<UserFilesConfiguration> userFilesConfigurations;

        [XmlElement("COMRegistryConfiguration", IsNullable = true)]
        public COMRegistryConfiguration ComRegistryConfiguration
        {
            // Because the getter never returns null, the serializer always sees an object and
            // writes an element rather than a nil marker.
            get { return this.comRegistryConfiguration ?? (this.comRegistryConfiguration = new COMRegistryConfiguration()); }
            set { this.comRegistryConfiguration = value; }
        }

        [XmlArrayItem(ElementName = "Template", Type = typeof(Template))]
        public System.Collections.Generic.List<Template> Templates
        {
            get { return this.templates ?? (this.templates = new System.Collections.Generic.List<Template>()); }
            set { this.templates = value; }
        }

        [XmlArrayItem(ElementName = "UserFilesConfiguration", Type = typeof(UserFilesConfiguration))]
        public System.Collections.Generic.List<UserFilesConfiguration> UserFilesConfigurations
        {
            get { return this.userFilesConfigurations ?? (this.userFilesConfigurations = new System.Collections.Generic.List<UserFilesConfiguration>()); }
            set { this.userFilesConfigurations = value; }
        }

        [XmlArrayItem(ElementName = "ExternalTool", Type = typeof(ExternalToolMetaData), IsNullable = true)]
        public System.Collections.Generic.List<ExternalToolMetaData> ExternalTools
        {
            get { return this.externalTools ?? (this.externalTools = new System.Collections.Generic.List<ExternalToolMetaData>()); }
            set { this.externalTools = value; }
        } 
    }
}
