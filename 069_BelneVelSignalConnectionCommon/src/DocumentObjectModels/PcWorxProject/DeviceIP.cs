/*
 * Holds a four-byte IPv4-style address as the attributes d1 to d4, with value equality, a hash
 * built from the bytes and a conversion to an array.
 */
using System;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class DeviceIP
    {
        [System.Xml.Serialization.XmlAttribute("d1")]
        public Byte D1
        {
            get { return d1; }
            set { d1 = value; }
        }

        [System.Xml.Serialization.XmlAttribute("d2")]
        public Byte D2
        {
            get { return d2; }
            set { d2 = value; }
        }

        [System.Xml.Serialization.XmlAttribute("d3")]
        public Byte D3
        {
            get { return d3; }
            set { d3 = value; }
        }

        [System.Xml.Serialization.XmlAttribute("d4")]
        public Byte D4
        {
            get { return d4; }
            set { d4 = value; }
        }

        public override bool Equals(object obj)
        {
            DeviceIP ip = obj as DeviceIP;
            if (ip == null)
            {
                return false;
            }
            return ((D1 == ip.D1) && (D2 == ip.D2) && (D3 == ip.D3) && (D4 == ip.D4));
        }

        public override Int32 GetHashCode()
        {
            return ((D1 & 0xFF) << 24) | ((D2 & 0xFF) << 16) | ((D3 & 0xFF) << 8) | D4;
        }

        public Byte[] ToArray()
        {
            // Returns a fresh array in d1-to-d4 order, so callers may change it without touching
            // this object.
            return new Byte[] { D1, D2, D3, D4 };
        }

        private Byte d1;
        private Byte d2;
        private Byte d3;
        private Byte d4;
    }
}
