/*
 * Named data contract that describes what an archive holds: optional file, event log, registry and
 * project sections, plus a description and the EmbeddedLogFile, StoreIncremental and IsComplete
 * flags. The name-taking constructors reject a null name with ArgumentNullException and an empty
 * one with ArgumentException; whitespace-only names pass. The parameterless constructor does no
 * checking and leaves Name and every section null.
 */
#region Using directives

using System;
using System.Runtime.Serialization;
using BelneVel.CoreUtil.Attributes;

#endregion

namespace BelneVel.Contracts.Archive
{
    [DataContract(Namespace = "BelneVel.Contracts.Archive")]
    public class ArchiveContentConfiguration : NamedConfiguration
    {
        /// <summary>
        /// Sets nothing, so Name, Description and all sections are null and the flags false.
        /// </summary>
        public ArchiveContentConfiguration()
        {
        }

        /// <summary>
        /// Only Name is set; every section stays null until assigned.
        /// </summary>
        public ArchiveContentConfiguration(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (name == string.Empty)
                throw new ArgumentException("name");

            Name = name;
        }

        /// <summary>
        /// Sections are stored as given, null included; Description and the three flags keep their
        /// defaults of null and false.
        /// </summary>
        public ArchiveContentConfiguration(string name, [CanBeNull] FileConfigSection fileConfig,
            [CanBeNull] EventLogConfigSection logConfig,
            [CanBeNull] RegistryConfigSection registryConfig, [CanBeNull] ProjectConfigSection projectConfig)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (name == string.Empty)
                throw new ArgumentException("name");

            Name = name;
            FileConfig = fileConfig;
            LogConfig = logConfig;
            RegistryConfig = registryConfig;
            ProjectConfig = projectConfig;
        }

        [DataMember]
        public string Description { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }

        [DataMember]
        public bool EmbeddedLogFile { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }

        [DataMember]
        public FileConfigSection FileConfig { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }

        [DataMember]
        public EventLogConfigSection LogConfig { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }

        [DataMember]
        public ProjectConfigSection ProjectConfig { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }

        [DataMember]
        public RegistryConfigSection RegistryConfig { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }

        [DataMember]
        public bool StoreIncremental { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }

        [DataMember]
        public bool IsComplete { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }       
    }
}
