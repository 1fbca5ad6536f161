/*
 * Reads an EtherCatPreferredSource element from its attributes only: Type, Index, Port,
 * Disconnectable, Alias, Condition, and an environment built from Controller, Robot and RobotType.
 * ReadXml reads no child nodes and does not move the reader off the element. Equality and hash use
 * Type, Index, Port, Condition and PreferredEnvironment but leave out Alias and Disconnectable.
 * Two sources that differ only in those two values therefore compare equal.
 */
using System.Xml;
using BelneVel.Dtms.Base.Infrastructure;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.EtherCat.Configuration.Interfaces;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    public class EtherCatPreferredSource : IXmlReadable, System.IEquatable<EtherCatPreferredSource>, IPreferredEnvironment
    {
        public string Type { get; set; }
        public uint Index { get; set; }
        public FDTEtherCATParameterSchema.port Port { get; set; }
        public bool Disconnectable { get; set; }

        public string Alias { get; set; }

        public string Condition { get; set; }

        public IEnvironment PreferredEnvironment { get; set; }

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "EtherCatPreferredSource");
            this.Type = reader.GetAttribute("Type");
            this.Index = uint.Parse(reader.GetAttribute("Index"));
            var portstring = reader.GetAttribute("Port");
            // A missing or empty Port attribute defaults to port B.
            if (string.IsNullOrEmpty(portstring))
            {
                this.Port = FDTEtherCATParameterSchema.port.B;
            }
            else
            {
                // Enum.Parse is case-sensitive here and also accepts a numeric string; an unknown
                // name throws.
                this.Port = (FDTEtherCATParameterSchema.port)System.Enum.Parse(typeof(FDTEtherCATParameterSchema.port), portstring);
            }
            // Reset before parsing, so a reused instance does not keep true when the attribute is
            // absent.
            this.Disconnectable = false;
            var disconnectable = reader.GetAttribute("Disconnectable");
            if (!string.IsNullOrEmpty(disconnectable))
            {
                // bool.Parse accepts True or False in any letter case, but not 1 or 0.
                this.Disconnectable = bool.Parse(disconnectable);
            }
            // Alias and Condition stay null when their attributes are missing.
            this.Alias = reader.GetAttribute("Alias");
            this.Condition = reader.GetAttribute("Condition");
            this.PreferredEnvironment = new WovEnvironment(reader.GetAttribute("Controller"), reader.GetAttribute("Robot"), reader.GetAttribute("RobotType"));
        }

        public override string ToString()
        {
            return string.Format("Type: {0}, Index: {1}, Port: {2}, Condition: {3}, Disconnectable: {4}, Alias: {5}, {6}", this.Type, this.Index, this.Port, this.Condition, this.Disconnectable, this.Alias, this.PreferredEnvironment);
        }

        #region Equality-Members
        public bool Equals(EtherCatPreferredSource other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return System.Object.Equals(other.Type, this.Type) && other.Index == this.Index && Equals(other.Port, this.Port) && Equals(other.Condition, this.Condition) && Equals(other.PreferredEnvironment, this.PreferredEnvironment);
        }
 
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (EtherCatPreferredSource)) return false;
            return Equals((EtherCatPreferredSource) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (this.Type != null ? this.Type.GetHashCode() : 0);
                // Each of the first four fields multiplies the running value by 397 before the
                // XOR, while the environment hash is XORed without that step. Example: Type null,
                // Index 1, a Port whose hash is 0 and Condition null give ((0*397^1)*397^0)*397^0
                // = 157609 before the environment.
                hashCode = (hashCode*397) ^ this.Index.GetHashCode();
                hashCode = (hashCode*397) ^ this.Port.GetHashCode();
                hashCode = (hashCode*397) ^ (this.Condition != null ? this.Condition.GetHashCode() : 0);
                hashCode = hashCode ^ ((this.PreferredEnvironment != null) ? this.PreferredEnvironment.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(EtherCatPreferredSource left, EtherCatPreferredSource right)
        {
            return System.Object.Equals(left, right);
        }

        public static bool operator !=(EtherCatPreferredSource left, EtherCatPreferredSource right)
        {
            return !System.Object.Equals(left, right);
        }
        #endregion
    }
}
