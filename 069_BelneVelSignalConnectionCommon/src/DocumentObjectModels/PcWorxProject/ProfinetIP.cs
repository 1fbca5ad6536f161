/*
 * Stores four bytes as the attributes d1 to d4, plus an int ExCRC attribute. All of them are plain
 * field-backed properties for XmlSerializer.
 */
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class ProfinetIP
    {
        private byte d1;
        private byte d2;
        private byte d3;
        private byte d4;
        private int exCrc;

        /// <summary>
        /// Parameterless constructor for XmlSerializer; all four bytes and ExCrc start at 0.
        /// </summary>
        public ProfinetIP()
        {
        }

        /// <summary>
        /// Sets the four bytes through their properties in d1, d2, d3, d4 order and leaves ExCrc at
        /// 0. For example, new ProfinetIP(192, 168, 0, 1) writes d1="192" d2="168" d3="0" d4="1"
        /// ExCRC="0".
        /// </summary>
        public ProfinetIP(byte d1, byte d2, byte d3, byte d4)
        {
            this.D1 = d1;
            this.D2 = d2;
            this.D3 = d3;
            this.D4 = d4;
        }

        /// <summary>
        /// Each byte attribute accepts 0 to 255. A larger number in the XML makes deserialization
        /// fail rather than wrap around.
        /// </summary>
        [XmlAttribute("d1")]
        public byte D1
        {
            [DebuggerStepThrough]
            get
            {
                return this.d1;
            }

            [DebuggerStepThrough]
            set
            {
                this.d1 = value;
            }
        }

        [XmlAttribute("d2")]
        public byte D2
        {
            [DebuggerStepThrough]
            get
            {
                return this.d2;
            }

            [DebuggerStepThrough]
            set
            {
                this.d2 = value;
            }
        }

        [XmlAttribute("d3")]
        public byte D3
        {
            [DebuggerStepThrough]
            get
            {
                return this.d3;
            }

            [DebuggerStepThrough]
            set
            {
                this.d3 = value;
            }
        }

        [XmlAttribute("d4")]
        public byte D4
        {
            [DebuggerStepThrough]
            get
            {
                return this.d4;
            }

            [DebuggerStepThrough]
            set
            {
                this.d4 = value;
            }
        }

        /// <summary>
        /// Because it is an int, ExCRC is written even when it is zero.
        /// </summary>
        [XmlAttribute("ExCRC")]
        public int ExCrc
        {
            [DebuggerStepThrough]
            get
            {
                return this.exCrc;
            }

            [DebuggerStepThrough]
            set
            {
                this.exCrc = value;
            }
        }
    }
}
