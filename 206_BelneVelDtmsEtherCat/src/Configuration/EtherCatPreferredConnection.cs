/*
 * Reads an EtherCatPreferredConnection element. Type, Index and the controller/robot environment
 * come from its attributes, and an optional array of EtherCatPreferredSource entries comes from a
 * nested EtherCatPreferredSources element. Unless the element is self-closing, ReadXml leaves the
 * reader on the element's end tag. Equality and hash use Type, Index and PreferredEnvironment but
 * not PreferredSources, so connections that differ only in their sources compare equal.
 */
using System.Xml;
using BelneVel.Dtms.Base.Infrastructure;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.EtherCat.Configuration.Interfaces;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    public class EtherCatPreferredConnection : IXmlReadable, System.IEquatable<EtherCatPreferredConnection>, IPreferredEnvironment
    {
        #region Equality-Members

        public bool Equals(EtherCatPreferredConnection other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return System.Object.Equals(other.Type, this.Type) && other.Index == this.Index && System.Object.Equals(other.PreferredEnvironment, this.PreferredEnvironment);
        }

        #endregion

        public IEnvironment PreferredEnvironment { get; set; }

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "EtherCatPreferredConnection");
            this.Type = reader.GetAttribute("Type");
            // uint.Parse throws if Index is missing, negative or not a decimal number.
            this.Index = uint.Parse(reader.GetAttribute("Index"));
            this.PreferredEnvironment = new WovEnvironment(reader.GetAttribute("Controller"), reader.GetAttribute("Robot"), reader.GetAttribute("RobotType"));
            if (reader.IsEmptyElement)
                return;

            // If there is no EtherCatPreferredSources descendant, ReadToDescendant leaves the
            // reader on this element's end tag. PreferredSources then keeps its previous value,
            // which is null on a new instance.
            if (reader.ReadToDescendant("EtherCatPreferredSources"))
                this.PreferredSources = reader.ReadArray<EtherCatPreferredSource>("EtherCatPreferredSource");

            // Skips any remaining content up to this element's end tag, so the caller's next Read
            // moves to the following sibling.
            while ((reader.NodeType != XmlNodeType.EndElement || reader.Name != "EtherCatPreferredConnection") && reader.Read())
            {
            }
        }
        public uint Index { get; set; }

        public EtherCatPreferredSource[] PreferredSources { get; set; }

        public string Type { get; set; }

        public static bool operator ==(EtherCatPreferredConnection left, EtherCatPreferredConnection right)
        {
            return System.Object.Equals(left, right);
        }

        public static bool operator !=(EtherCatPreferredConnection left, EtherCatPreferredConnection right)
        {
            return !System.Object.Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(EtherCatPreferredConnection)) return false;
            return Equals((EtherCatPreferredConnection)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The Type hash is multiplied by 397, then XORed with the Index and environment
                // hashes; unchecked lets the multiplication wrap instead of throwing. Example:
                // Type null, Index 3 and no environment give 0 ^ 3 ^ 0 = 3.
                var hashCode = (this.Type != null ? this.Type.GetHashCode() : 0) * 397;
                hashCode = hashCode ^ this.Index.GetHashCode();
                hashCode = hashCode ^ (this.PreferredEnvironment != null ? this.PreferredEnvironment.GetHashCode() : 0);
                return hashCode;
            }
        }
        public override string ToString()
        {
            // A null PreferredSources is shown as a count of 0.
            if (this.PreferredSources == null)
            {
                return string.Format("Type: {0}, Index: {1}, PreferredSources: 0", this.Type, this.Index);
            }
            return string.Format("Type: {0}, Index: {1}, PreferredSources: {2}", this.Type, this.Index, this.PreferredSources.Length);
        }
    }
}
