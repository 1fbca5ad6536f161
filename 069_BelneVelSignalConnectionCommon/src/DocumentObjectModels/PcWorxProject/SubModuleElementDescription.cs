using System.Diagnostics;
using Xml = System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// Layout of one submodule element inside the IO frame: direction, byte length, offset and
    /// substitution mode.
    /// </summary>
    [System.CLSCompliant(false)]
    public class SubModuleElementDescription
    {
        private Interpretation interpretation;
        private ModeForSubstitutionValue modeForSubstitutionValue;
        private SubModuleElementDirection direction;
        /// <summary>
        /// ushort caps one element at 65535 bytes.
        /// </summary>
        private ushort length;
        /// <summary>
        /// uint offset, so an element may start far beyond the 64 KiB its own length is limited to.
        /// </summary>
        private uint offset;

        /// <summary>
        /// Gets or sets the interpretation of all signals connected with this sub module element. This is useful for auto selection in the PC WorX.
        /// </summary>
        [Xml::XmlAttribute("Intpret")]
        public Interpretation Interpretation
        {
            [DebuggerStepThrough]
            get
            {
                return this.interpretation;
            }

            [DebuggerStepThrough]
            set
            {
                this.interpretation = value;
            }
        }

        /// <summary>
        /// Gets or sets the direction of the sub module element, e.g. the data flow direction.
        /// </summary>
        [Xml::XmlAttribute("Descr")]
        public SubModuleElementDirection Direction
        {
            [DebuggerStepThrough]
            get
            {
                return this.direction;
            }

            [DebuggerStepThrough]
            set
            {
                this.direction = value;
            }
        }

        /// <summary>
        /// Gets or sets the length/size of the of submodule element (in Bytes) .
        /// </summary>
        [Xml::XmlAttribute("Len")]
        public ushort Length
        {
            [DebuggerStepThrough]
            get
            {
                return this.length;
            }

            [DebuggerStepThrough]
            set
            {
                this.length = value;
            }
        }

        /// <summary>
        /// Gets or sets the mode for substitution.
        /// </summary>
        [Xml::XmlAttribute("SubsMod")]
        public ModeForSubstitutionValue ModeForSubstitutionValue
        {
            [DebuggerStepThrough]
            get
            {
                return this.modeForSubstitutionValue;
            }

            [DebuggerStepThrough]
            set
            {
                this.modeForSubstitutionValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the IO Frame offset (where the data is located). Values come from the field bus layout perspective.
        /// </summary>
        [Xml::XmlAttribute("Offst")]
        public uint Offset
        {
            [DebuggerStepThrough]
            get
            {
                return this.offset;
            }

            [DebuggerStepThrough]
            set
            {
                this.offset = value;
            }
        }
    }
}
