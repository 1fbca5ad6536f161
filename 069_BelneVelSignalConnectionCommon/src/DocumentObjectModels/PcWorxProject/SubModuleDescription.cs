namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    using System.Diagnostics;
    using Xml = System.Xml.Serialization;

    /// <summary>
    /// One submodule: slot data and SMID as attributes; properties, element descriptions, names, CE
    /// id and file path as child elements.
    /// </summary>
    [System.CLSCompliant(false)]
    public class SubModuleDescription
    {
        private SubModuleProperties subModuleProperties;
        private SubModuleElementDescriptions subModuleElementDescriptions;
        /// <summary>
        /// ushort limits the subslot number to 0..65535.
        /// </summary>
        private ushort subSlotNumber;
        /// <summary>
        /// Serialized as attribute SMID and held as uint, so any 32-bit unsigned id fits. Nothing
        /// here checks the uniqueness the summary below requires.
        /// </summary>
        private uint subSlotId;
        private string ceId;
        private string pathToFdcmlFile;
        /// <summary>
        /// Name and equipment id are ExcludableFromCrc, as in ModuleParameter, so both serialize
        /// the same way.
        /// </summary>
        private ExcludableFromCrc moduleName;
        private ExcludableFromCrc moduleEquId;

        /// <summary>
        /// Gets or sets the sub-module properties.
        /// </summary>
        [Xml::XmlElement("SMProp")]
        public SubModuleProperties SubModuleProperties
        {
            [DebuggerStepThrough]
            get
            {
                return this.subModuleProperties;
            }

            [DebuggerStepThrough]
            set
            {
                this.subModuleProperties = value;
            }
        }

        /// <summary>
        /// Gets or sets the sub-module element descriptions.
        /// </summary>
        [Xml::XmlElement("SMElDess")]
        public SubModuleElementDescriptions SubModuleElementDescriptions
        {
            [DebuggerStepThrough]
            get
            {
                return this.subModuleElementDescriptions;
            }

            [DebuggerStepThrough]
            set
            {
                this.subModuleElementDescriptions = value;
            }
        }

        /// <summary>
        /// Gets or sets the sub-slot number, i.e. the location of the sub module in the device. A sub-slot number can be only used once
        /// in a device and must be unique.
        /// </summary>
        [Xml::XmlAttribute("SSlNr")]
        public ushort SubSlotNumber
        {
            [DebuggerStepThrough]
            get
            {
                return this.subSlotNumber;
            }

            [DebuggerStepThrough]
            set
            {
                this.subSlotNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the Sub-module identification number. It is used to identify a third-party device uniquely within a specific
        /// device. A third-party device is not allowed to use IDs that are assigned to LANDALIA devices. A list of IDs that are available
        /// to third-party device manufacturers for use in their devices can be found on the PROFINET website (https://www.profibus.com/technology/overview-of-profibus-profinet-communication-profiles/#profinet).
        /// A third-party device is not allowed to use an ID more than once. An ID can only be used in conjunction with one subslot.
        /// </summary>
        [Xml::XmlAttribute("SMID")]
        public uint SubSlotId
        {
            [DebuggerStepThrough]
            get
            {
                return this.subSlotId;
            }

            [DebuggerStepThrough]
            set
            {
                this.subSlotId = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the sub module, which is used as an identification of the SM in the PC WorX project.
        /// </summary>
        [Xml::XmlElement("ModName")]
        public ExcludableFromCrc ModuleName
        {
            [DebuggerStepThrough]
            get
            {
                return this.moduleName;
            }

            [DebuggerStepThrough]
            set
            {
                this.moduleName = value;
            }
        }

        /// <summary>
        /// Serialized as element ModEquId, the same name ModuleParameter uses.
        /// </summary>
        [Xml::XmlElement("ModEquId")]
        public ExcludableFromCrc ModuleEquId
        {
            [DebuggerStepThrough]
            get
            {
                return this.moduleEquId;
            }

            [DebuggerStepThrough]
            set
            {
                this.moduleEquId = value;
            }
        }

        [Xml::XmlElement("FDCMLFile")]
        public string PathToFdcmlFile
        {
            [DebuggerStepThrough]
            get
            {
                return this.pathToFdcmlFile;
            }

            [DebuggerStepThrough]
            set
            {
                this.pathToFdcmlFile = value;
            }
        }

        [Xml::XmlElement("CEId")]
        public string CEId
        {
            [DebuggerStepThrough]
            get
            {
                return this.ceId;
            }

            [DebuggerStepThrough]
            set
            {
                this.ceId = value;
            }
        }
    }
}
