using BelneVel.CoreUtil.Hashing;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class StateMachineTimeouts: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<StateMachineTimeouts>
    {
        public int backToInit { get; set; }

        public bool Equals(StateMachineTimeouts other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            return backToInit == other.backToInit && backToSafeop == other.backToSafeop && toPreop == other.toPreop && toSafeop == other.toSafeop;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((StateMachineTimeouts)obj);
        }

        public override int GetHashCode()
        {
            return (int)HashCode.Init
                .With(backToInit)
                .With(backToSafeop)
                .With(toPreop)
                .With(toSafeop);
        }

        public static bool operator ==(StateMachineTimeouts left, StateMachineTimeouts right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(StateMachineTimeouts left, StateMachineTimeouts right)
        {
            return !Equals(left, right);
        }

        public int backToSafeop { get; set; }

        public int toPreop { get; set; }

        public int toSafeop { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"StateMachineTimeouts", @"x-schema:FDTEtherCATParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            // Initialize attribute flags
            var backToInit_flag = false;
            var backToSafeop_flag = false;
            var toPreop_flag = false;
            var toSafeop_flag = false;
            // Pull out attributes
            for (var i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;

                    case @"backToInit":
                        backToInit = int.Parse(string.Intern(reader.Value), NumberFormatInfo.InvariantInfo);
                        backToInit_flag = true;
                        break;

                    case @"backToSafeop":
                        backToSafeop = int.Parse(string.Intern(reader.Value), NumberFormatInfo.InvariantInfo);
                        backToSafeop_flag = true;
                        break;

                    case @"toPreop":
                        toPreop = int.Parse(string.Intern(reader.Value), NumberFormatInfo.InvariantInfo);
                        toPreop_flag = true;
                        break;

                    case @"toSafeop":
                        toSafeop = int.Parse(string.Intern(reader.Value), NumberFormatInfo.InvariantInfo);
                        toSafeop_flag = true;
                        break;

                    default:
                        if (reader.Prefix == "xmlns")
                        {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            // Validate attribute presence
            SerializerHelper.ExpectAttribute(!backToInit_flag, @"backToInit");
            SerializerHelper.ExpectAttribute(!backToSafeop_flag, @"backToSafeop");
            SerializerHelper.ExpectAttribute(!toPreop_flag, @"toPreop");
            SerializerHelper.ExpectAttribute(!toSafeop_flag, @"toSafeop");
            
            // Pull in child nodes
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                            continue;

                        case XmlNodeType.Whitespace:
                            continue;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"StateMachineTimeouts", @"x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString(@"backToInit", null, backToInit.ToString(NumberFormatInfo.InvariantInfo));
            writer.WriteAttributeString(@"backToSafeop", null, backToSafeop.ToString(NumberFormatInfo.InvariantInfo));
            writer.WriteAttributeString(@"toPreop", null, toPreop.ToString(NumberFormatInfo.InvariantInfo));
            writer.WriteAttributeString(@"toSafeop", null, toSafeop.ToString(NumberFormatInfo.InvariantInfo));
            writer.WriteEndElement();
        }
    }

}
