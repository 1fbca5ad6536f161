/*
 * Reads an EtherCatDeviceType element into a type name and the distinct vendor/product key pairs
 * of its EtherCatDeviceTypeDefinition descendants. Equality, hashing and both operators look only
 * at Name. Two instances read from elements with the same Type attribute but different definitions
 * therefore compare equal.
 */
using System.Collections.Generic;
using System.Xml;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.EtherCat.DeviceModel;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    public class EtherCatDeviceType : IXmlReadable, System.IEquatable<EtherCatDeviceType>
    {
        public string Name
        {
            get;
            private set;
        }
        public ICollection<VendorProductKey> DeviceKeys
        {
            get;
            private set;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "EtherCatDeviceType");
            // Null when the Type attribute is missing; such an instance then equals only others
            // whose name is also null.
            this.Name = reader.GetAttribute("Type");

            this.DeviceKeys = new HashSet<VendorProductKey>();
            // A self-closing element has no end tag, so the loop below would run on into the
            // following nodes. Returning here leaves DeviceKeys empty.
            if (reader.IsEmptyElement)
                return;

            // Ends on this element's own end tag or at end of input; definition elements at any
            // depth inside it are taken.
            while ((reader.NodeType != XmlNodeType.EndElement || reader.Name != "EtherCatDeviceType") && reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element || reader.Name != "EtherCatDeviceTypeDefinition")
                    continue;
                // Both attributes are parsed as decimal by UInt32.Parse, so a missing attribute or
                // a value such as 0x10 throws.
                var key = new VendorProductKey(System.UInt32.Parse(reader.GetAttribute("VendorId")), System.UInt32.Parse(reader.GetAttribute("ProductCode")));
                if (!this.DeviceKeys.Contains(key))
                    this.DeviceKeys.Add(key);
            }
        }

        #region Equality-Members
        public bool Equals(EtherCatDeviceType other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return System.Object.Equals(other.Name, this.Name);
        }
 
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The type check is exact, so an instance of a derived type is never equal to this
            // one.
            if (obj.GetType() != typeof (EtherCatDeviceType)) return false;
            return Equals((EtherCatDeviceType) obj);
        }

        public override int GetHashCode()
        {
            if (this.Name == null) return 0;
            return this.Name.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Name: {0}", this.Name);
        }

        public static bool operator ==(EtherCatDeviceType left, EtherCatDeviceType right)
        {
            return System.Object.Equals(left, right);
        }

        public static bool operator !=(EtherCatDeviceType left, EtherCatDeviceType right)
        {
            return !System.Object.Equals(left, right);
        }
        #endregion
    }
}
