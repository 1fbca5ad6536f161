/*
 * Root object of the package metadata XML, read and written with XmlSerializer. Child elements are
 * emitted in ascending Order value, not in declaration order. Each polymorphic list uses one item
 * name per concrete type, so a single list can mix variants. The constructor creates every
 * collection and IOConfiguration, and the deserialization callback recreates any left null, so
 * code reading a loaded instance can iterate them directly.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using AtomsServices.Interfaces.FileDelete;
    using AtomsServices.OptionHandling.Contracts;
    using Common.OptionPackage.Contracts.ExternalProperties;
    using DeploymentPackage.OptionPackage.ExternalTools;

    public class KopFileMetadata
    {
        /// <summary>
        /// Written as the schema location attribute in the XML Schema instance namespace. The field
        /// initializer supplies it for each new instance, and a file that carries the attribute
        /// overwrites it on reading.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string AdditionalContentSchemaLocation = "http://AdditionalKopFileContents ..\\ReleaseTest\\Contracts\\AdditionalContentsSchema.xsd";

        /// <summary>
        /// Same scheme for the no-namespace schema location of the main document.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]
        [XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string NoNamespaceSchemaLocation = "..\\ReleaseTest\\Contracts\\KopFileMetadata.xsd";

        /// <summary>
        /// Defaults to true, so a new object, or a loaded one whose file lacks this element, reads
        /// as true.
        /// </summary>
        [XmlElement(Order = 62)]
        public bool GenerateMd5 { get; set; } = true;

        /// <summary>
        /// Also defaults to true when the element is absent.
        /// </summary>
        [XmlElement(Order = 26)]
        public bool RestoreUserFilesAfterKssUpdate { get; set; } = true;

        /// <summary>
        /// Because every list and IOConfiguration start non-null, a new instance writes empty
        /// container elements for them.
        /// </summary>
        public KopFileMetadata()
        {
            Dependencies = new List<DependencyMetaData>();
            FileManipulations = new List<BaseFileManipulationMetadata>();
            Templates = new List<TemplateMetaData>();
            ExternalProperties = new List<PropertiesBaseMetaData>();
            PlatformDependencies = new List<PlatformDependencyMetaData>();
            IOConfiguration = new IOConfiguration();
            FileUpdateActions = new List<BaseFileUpdateActionMetadata>();
            ExternalTools = new List<ExternalToolMetaData>();
            ActiveDevices = new List<ActiveDeviceMetaData>();
        }

        [XmlArrayItem("ActiveDevice", typeof(ActiveDeviceMetaData))]
        [XmlArray("ActiveDevices", Order = 28)]
        public List<ActiveDeviceMetaData> ActiveDevices { get; set; }

        /// <summary>
        /// Any object placed here is written in the additional contents namespace with Order 99, so
        /// it comes after all other elements.
        /// </summary>
        [XmlElement(Order = 99, Namespace = "http://AdditionalKopFileContents")]
        public object AdditionalContents { get; set; }

        /// <summary>
        /// Any new element needs an Order value too, because XmlSerializer rejects a type where
        /// some elements have Order and others do not.
        /// </summary>
        [XmlElement(Order = 61)]
        public string Contact { get; set; }

        [XmlElement(Order = 60)]
        public string Creator { get; set; }

        [XmlArrayItem("Dependency", typeof(DependencyMetaData))]
        [XmlArray("Dependencies", Order = 0)]
        public List<DependencyMetaData> Dependencies { get; set; }

        /// <summary>
        /// Each entry is written as Property or MultiValueProperty according to its runtime type
        /// and read back into that type from the element name.
        /// </summary>
        [XmlArrayItem("Property", typeof(ExternalProperty))]
        [XmlArrayItem("MultiValueProperty", typeof(MultiValueProperty))]
        [XmlArray("Properties", Order = 3)]
        public List<PropertiesBaseMetaData> ExternalProperties { get; set; }

        [XmlArrayItem("ExternalTool", typeof(ExternalToolMetaData))]
        [XmlArray("ExternalTools", Order = 50)]
        public List<ExternalToolMetaData> ExternalTools { get; set; }

        /// <summary>
        /// Neither the constructor nor the callback creates this, so it stays null when the file
        /// has no FileDelete element.
        /// </summary>
        [XmlElement(Order = 6, ElementName = "FileDelete")]
        public FileDeleteMetaData FileDeleteMetaData { get; set; }

        /// <summary>
        /// Same element-name mapping, here between the general and the platform file manipulation
        /// types.
        /// </summary>
        [XmlArrayItem("FileManipulation", typeof(FileManipulationMetaData))]
        [XmlArrayItem("PlatformFileManipulation", typeof(PlatformFileManipulationMetaData))]
        [XmlArray("FileManipulations", Order = 1)]
        public List<BaseFileManipulationMetadata> FileManipulations { get; set; }

        /// <summary>
        /// Same element-name mapping for the two file update action types.
        /// </summary>
        [XmlArrayItem("FileUpdateAction", typeof(FileUpdateActionsMetadata))]
        [XmlArrayItem("PlatformFileUpdateAction", typeof(PlatformFileUpdateActionMetaData))]
        [XmlArray("FileUpdateActions", Order = 8)]
        public List<BaseFileUpdateActionMetadata> FileUpdateActions { get; set; }

        [XmlElement(Order = 9)]
        public bool ForceColdBootOnInstallation { get; set; }

        [XmlElement(Order = 25)]
        public bool HasCodeGenerator { get; set; }

        [XmlElement(Order = 7)]
        public IOConfiguration IOConfiguration { get; set; }

        /// <summary>
        /// The getter builds a fresh set on each call that maps the ac prefix to the additional
        /// contents namespace. The setter discards its input, so every written document uses that
        /// prefix.
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces Namespaces
        {
            get
            {
                var m = new XmlSerializerNamespaces();
                m.Add("ac", "http://AdditionalKopFileContents");

                return m;
            }

            set
            {
                // Do nothing. Use always the same value.
            }
        }

        [XmlElement(Order = 5)]
        public OptionInstallationType OptionInstallationType { get; set; }

        /// <summary>
        /// A single element rather than a list; it stays null unless it is set or present in the
        /// file.
        /// </summary>
        [XmlElement("PartialProjects", Order = 30)]
        public PartialProjectMetaData PartialProjects { get; set; }

        [XmlArrayItem("PlatformDependency", typeof(PlatformDependencyMetaData))]
        [XmlArray("PlatformDependencies", Order = 4)]
        public List<PlatformDependencyMetaData> PlatformDependencies { get; set; }

        [XmlArrayItem("Template", typeof(TemplateMetaData))]
        [XmlArray("Templates", Order = 2)]
        public List<TemplateMetaData> Templates { get; set; }

        /// <summary>
        /// Recreates each collection and IOConfiguration left null, so a loaded object meets the
        /// same non-null rule as a new one. FileDeleteMetaData, PartialProjects and
        /// AdditionalContents are not covered and may stay null.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (Dependencies == null)
            {
                Dependencies = new List<DependencyMetaData>();
            }

            if (FileManipulations == null)
            {
                FileManipulations = new List<BaseFileManipulationMetadata>();
            }

            if (Templates == null)
            {
                Templates = new List<TemplateMetaData>();
            }

            if (ExternalProperties == null)
            {
                ExternalProperties = new List<PropertiesBaseMetaData>();
            }

            if (PlatformDependencies == null)
            {
                PlatformDependencies = new List<PlatformDependencyMetaData>();
            }

            if (IOConfiguration == null)
            {
                IOConfiguration = new IOConfiguration();
            }

            if (FileUpdateActions == null)
            {
                FileUpdateActions = new List<BaseFileUpdateActionMetadata>();
            }

            if (ExternalTools == null)
            {
                ExternalTools = new List<ExternalToolMetaData>();
            }

            if (ActiveDevices == null)
            {
                ActiveDevices = new List<ActiveDeviceMetaData>();
            }
        }
    }
}
