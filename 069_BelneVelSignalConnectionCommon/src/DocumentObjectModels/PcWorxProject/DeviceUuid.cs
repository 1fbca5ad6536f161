/*
 * Holds a 16-byte identifier as eleven XML attributes, d1 through d11: one 32-bit part, two 16-bit
 * parts and eight single bytes. This is the same split as the System.Guid constructor taking uint,
 * ushort, ushort and eight bytes. The parts are stored independently with no conversion, so
 * building or comparing a Guid is left to callers.
 */
using System;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// The UInt32 and UInt16 properties are not CLS-compliant, so the class needs this attribute.
    /// </summary>
    [CLSCompliant(false)]
    public class DeviceUuid
    {
        /// <summary>
        /// As a UInt32, Part1 serializes as a plain unsigned decimal attribute rather than as hex.
        /// </summary>
        [XmlAttribute("d1")]
        public UInt32 Part1
        {
            get { return part1; }
            set { part1 = value; }
        }

        [XmlAttribute("d2")]
        public UInt16 Part2
        {
            get { return part2; }
            set { part2 = value; }
        }

        [XmlAttribute("d3")]
        public UInt16 Part3
        {
            get { return part3; }
            set { part3 = value; }
        }

        [XmlAttribute("d4")]
        public Byte Part4
        {
            get { return part4; }
            set { part4 = value; }
        }

        /// <summary>
        /// Part4 to Part11 carry one byte each, in attribute order d4 to d11.
        /// </summary>
        [XmlAttribute("d5")]
        public Byte Part5
        {
            get { return part5; }
            set { part5 = value; }
        }

        [XmlAttribute("d6")]
        public Byte Part6
        {
            get { return part6; }
            set { part6 = value; }
        }

        [XmlAttribute("d7")]
        public Byte Part7
        {
            get { return part7; }
            set { part7 = value; }
        }

        [XmlAttribute("d8")]
        public Byte Part8
        {
            get { return part8; }
            set { part8 = value; }
        }

        [XmlAttribute("d9")]
        public Byte Part9
        {
            get { return part9; }
            set { part9 = value; }
        }

        [XmlAttribute("d10")]
        public Byte Part10
        {
            get { return part10; }
            set { part10 = value; }
        }

        [XmlAttribute("d11")]
        public Byte Part11
        {
            get { return part11; }
            set { part11 = value; }
        }

        private UInt32 part1;
        private UInt16 part2;
        private UInt16 part3;
        private Byte part4;
        private Byte part5;
        private Byte part6;
        private Byte part7;
        private Byte part8;
        private Byte part9;
        private Byte part10;
        private Byte part11;
    }
}
