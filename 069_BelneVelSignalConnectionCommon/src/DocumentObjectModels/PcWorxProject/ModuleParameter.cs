/*
 * Holds the settings of one module as an XmlSerializer node. SlotNumber is written as the SlNr
 * attribute, and ModuleName, ModuleEqualsId, PathToFdcmlFile and CEId become the child elements
 * ModName, ModEquId, FDCMLFile and CEId. Each property is a bare field-backed get/set with no
 * checks, so any value, including null, is stored as given.
 */
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class ModuleParameter
    {
        private int slotNumber;
        private ExcludableFromCrc moduleName;
        private ExcludableFromCrc moduleEqualsId;
        private string pathToFdcmlFile;
        private string ceId;

        /// <summary>
        /// An int attribute is written even when unset, so a module whose slot was never assigned
        /// appears as SlNr="0".
        /// </summary>
        [XmlAttribute("SlNr")]
        public int SlotNumber
        {
            [DebuggerStepThrough]
            get
            {
                return this.slotNumber;
            }

            [DebuggerStepThrough]
            set
            {
                this.slotNumber = value;
            }
        }

        /// <summary>
        /// ModuleName and ModuleEqualsId use ExcludableFromCrc rather than string; when either is
        /// null, XmlSerializer writes no element for it.
        /// </summary>
        [XmlElement("ModName")]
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

        [XmlElement("ModEquId")]
        public ExcludableFromCrc ModuleEqualsId
        {
            [DebuggerStepThrough]
            get
            {
                return this.moduleEqualsId;
            }

            [DebuggerStepThrough]
            set
            {
                this.moduleEqualsId = value;
            }
        }

        [XmlElement("FDCMLFile")]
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

        [XmlElement("CEId")]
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
