using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Contracts.OptionPackage;
using BelneVel.Contracts;

namespace BelneVel.Contracts.DeviceInfoService
{
    using Dependency = BelneVel.Contracts.DeviceInfo.Dependency;

    /// <summary>
    /// Description of an option that is installed on a device.
    /// Is a part of the meta information about a device.
    /// </summary>
    [Serializable]
    [DataContract( Namespace = "BelneVel.Contracts" )]
    [KnownType( typeof (FullOptionData) )]
    public class OptionData
    {
        private string customer;
        private string displayName;
        private string schemaVersion;
        private string supportedKRCVersion;
        private Version version;
        private string versionAppendix;

        /// <summary>
        /// Create default instance
        /// </summary>
        public OptionData()
        {
            UserAccessibleDirs = new List<DirTreeNode>();
            DependentOptions = new List<string>();
            Dependencies = new List<Dependency>();
        }

        /// <summary>
        /// Create a new instance with values.
        /// </summary>
        /// <param name="name">name of the option, can not be empty</param>
        /// <param name="version">Version of the option</param>
        public OptionData(string name, string version)
            : this()
        {
            Name = name;
            string appendix;
            // ExtendedParse splits the text into a Version and a trailing appendix, which is kept
            // separately in VersionAppendix.
            this.Version = Contracts.Version.ExtendedParse( version, out appendix );
            VersionAppendix = appendix;
        }

        /// <summary>
        /// Copy constructor (flat with deep list copies)
        /// </summary>
        /// <param name="source"></param>
#pragma warning disable 612,618
        public OptionData(OptionData source)
        {
            // Unlike the other constructors, this one does not chain to the default constructor.
            // Every list is therefore assigned here, with null source lists replaced by empty
            // lists.
            Name = source.Name;
            DisplayName = source.DisplayName;
            Version = source.Version;
            VersionAppendix = source.VersionAppendix;
            Customer = source.Customer;
            SchemaVersion = source.SchemaVersion;
            // The lists are deep-copied: nodes and dependencies are copied through their own copy
            // constructors, so editing the copy leaves the source unchanged. Version is copied by
            // reference.
            UserAccessibleDirs = source.UserAccessibleDirs != null ? source.UserAccessibleDirs.Select(n => new DirTreeNode(n)).ToList() :  new List<DirTreeNode>();
            Dependencies = source.Dependencies != null ? source.Dependencies.Select(d => new Dependency(d)).ToList() : new List<Dependency>();
            InstalledIntegrated = source.InstalledIntegrated;
            DependentOptions = source.DependentOptions != null ? source.DependentOptions.ToList() : new List<String>();
            SupportedKrcVersion = source.SupportedKrcVersion;
            GenerateMd5 = source.GenerateMd5;
        }
#pragma warning restore 612,618

        /// <summary>
        /// May contain the owner of the option, can be null or empty if not applicable.
        /// </summary>
        [DataMember( IsRequired = false, Order = 0 )]
        public string Customer
        {
            [ExcludeFromAutomaticTest]
            get { return customer; }
            [ExcludeFromAutomaticTest]
            set { customer = value; }
        }

        /// <summary>
        /// May contain the names of the options on which this depends on (should be obsolete)
        /// </summary>
        [DataMember( Order = 1 )]
        [XmlArray]
        [Obsolete( "Use Dependencies instead of DependentOptions" )]
        public List<string> DependentOptions { get; set; }

        /// <summary>
        /// May contain a verbose, localized name for customer or can be null or empty.
        /// </summary>
        [DataMember( Name = nameof( DisplayName ), IsRequired = false, Order = 2 )]
        public string DisplayName
        {
            [ExcludeFromAutomaticTest]
            get { return displayName; }
            [ExcludeFromAutomaticTest]
            set { displayName = value; }
        }

        /// <summary>
        /// Name of Option. Can not be null or empty.
        /// </summary>
        [DataMember( Name = nameof( Name ), IsRequired = true, Order = 3 )]
        [XmlAttribute]
        public string Name { [ExcludeFromAutomaticTest] get; [ExcludeFromAutomaticTest] set; }

        /// <summary>
        /// This field contains the version of the schema within this document,
        /// so the receiver can recognize, when additional fields are definded.
        /// </summary>
        [DataMember( Name = nameof( SchemaVersion ), IsRequired = false, Order = 8 )]
        public string SchemaVersion
        {
            [ExcludeFromAutomaticTest]
            get { return schemaVersion; }
            [ExcludeFromAutomaticTest]
            set { schemaVersion = value; }
        }

        /// <summary>
        /// May contain the supported full version of the KrC or can be null or empty if not applicable.
        /// </summary>
        [DataMember( Name = "SupportedKRCVersion", IsRequired = false, Order = 4 )]
        public string SupportedKrcVersion
        {
            [ExcludeFromAutomaticTest]
            get { return supportedKRCVersion; }
            [ExcludeFromAutomaticTest]
            set { supportedKRCVersion = value; }
        }

        /// <summary>
        /// May contain additional accessible directorys (besides the main option folder) or be empty.
        /// </summary>
        [DataMember( Order = 5 )]
        [XmlArray( ElementName = nameof( UserAccessibleDirs ), IsNullable = true )]
        [XmlArrayItem( "Directory", typeof (DirTreeNode) )]
        public List<DirTreeNode> UserAccessibleDirs { get; set; }

        /// <summary>
        /// May contain an optional or be null.
        /// </summary>
        [DataMember( Name = nameof( Version ), IsRequired = true, Order = 6 )]
        [XmlElement]
        public Version Version
        {
            [ExcludeFromAutomaticTest]
            get { return version; }
            [ExcludeFromAutomaticTest]
            set { version = value; }
        }

        /// <summary>
        /// May contain the optional version appendix, or be null
        /// </summary>
        [DataMember( Name = nameof( VersionAppendix ), IsRequired = false, Order = 7 )]
        public string VersionAppendix
        {
            [ExcludeFromAutomaticTest]
            get { return versionAppendix; }
            [ExcludeFromAutomaticTest]
            set { versionAppendix = value; }
        }

        /// <summary>
        /// May indicate if the option is installed in the system. 
        /// In such a case the hashes.txt must be regenerated too through the runtime.
        /// </summary>
        [DataMember( Name = nameof( InstalledIntegrated ), IsRequired = false, Order = 9 )]
        public bool InstalledIntegrated { get; set; }
        /// <summary>
        /// May contain dependencies to other options
        /// </summary>
        [DataMember( Name = nameof( Dependencies ), IsRequired = false, Order = 11 )]
        public List<Dependency> Dependencies { get; set; }
        /// <summary>
        /// May contain controll value for md5 checks
        /// </summary>
        [DataMember( Name = nameof(GenerateMd5), IsRequired = false, Order = 12 )]
        public bool GenerateMd5 { [ExcludeFromAutomaticTest] get; [ExcludeFromAutomaticTest] set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Null parts print as empty, for example "Opt ( )" when both Version and
            // VersionAppendix are null.
            return Name + " (" + Version + " " + VersionAppendix + ")";
        }

        /// <summary>
        /// DataContract deserialization does not run constructors, so lists missing from the
        /// payload would stay null. This hook restores the empty-list invariant that the
        /// constructors set up.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            if (UserAccessibleDirs == null)
                UserAccessibleDirs = new List<DirTreeNode>();
            if (DependentOptions == null)
                DependentOptions = new List<string>();
            if (Dependencies == null)
                Dependencies = new List<Dependency>();
        }

        /// <summary>
        /// This runs before the members are read. A payload without GenerateMd5 therefore ends up
        /// true, while a newly constructed instance defaults to false.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            // If the payload contains GenerateMd5, its value overwrites this default.
            GenerateMd5 = true;
        }
    }
}
