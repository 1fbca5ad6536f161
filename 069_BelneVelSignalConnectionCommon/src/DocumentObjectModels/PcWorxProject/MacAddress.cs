/*
 * Stores a six-byte MAC address in one internal array that every constructor and property shares.
 * The array can be filled from a byte array, from a 12-character hex string, or through the
 * attributes d1 to d6 after XmlSerializer uses the parameterless constructor.
 */
using System;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class MacAddress
    {
        [XmlIgnore]
        public Byte[] Bytes
        {
            // Returns the internal array itself, so writing into it changes this address and what
            // Byte1 to Byte6 return.
            get { return data; }
        }

        public MacAddress()
        {
        }

        public MacAddress(Byte[] macAddress)
        {
            // The length must be exactly six, and the bytes are copied into the array that the
            // field initializer created.
            if (macAddress.Length != 6)
            {
                throw new ArgumentException("macAdress");
            }

            for (int i = 0; i < 6; ++i)
            {
                data[i] = macAddress[i];
            }
        }

        public MacAddress(string macAddress)
        {
            data = new Byte[6];

            for (int i = 0; i < data.Length; ++i)
            {
                // Reads two hex digits per byte with no separators, so "0A1B2C3D4E5F" yields 0x0A,
                // 0x1B, and so on through 0x5F. Fewer than 12 characters makes Substring throw,
                // and non-hex digits throw FormatException.
                data[i] = Byte.Parse(macAddress.Substring(i*2, 2), System.Globalization.NumberStyles.HexNumber);
            }
        }

        [XmlAttribute("d1")]
        public Byte Byte1
        {
            get { return data[0]; }
            set { data[0] = value; }
        }

        [XmlAttribute("d2")]
        public Byte Byte2
        {
            get { return data[1]; }
            set { data[1] = value; }
        }

        [XmlAttribute("d3")]
        public Byte Byte3
        {
            get { return data[2]; }
            set { data[2] = value; }
        }

        [XmlAttribute("d4")]
        public Byte Byte4
        {
            get { return data[3]; }
            set { data[3] = value; }
        }

        [XmlAttribute("d5")]
        public Byte Byte5
        {
            get { return data[4]; }
            set { data[4] = value; }
        }

        [XmlAttribute("d6")]
        public Byte Byte6
        {
            get { return data[5]; }
            set { data[5] = value; }
        }

        private Byte[] data = new Byte[6];
    }
}
