namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DistributedClock : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<DistributedClock>
    {

        public bool enabled { get; set; }

        public bool Equals(DistributedClock other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return enabled == other.enabled
                    && assignActivate == other.assignActivate
                    && unknownFrmw == other.unknownFrmw
                    && referenceClock == other.referenceClock
                    && sync0CycleTime == other.sync0CycleTime
                    && sync1CycleTime == other.sync1CycleTime
                    && sync0ShiftTime == other.sync0ShiftTime
                    && sync1ShiftTime == other.sync1ShiftTime;
        }
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((DistributedClock)obj);
        }

        public override int GetHashCode()
        {
            return (int)(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCode.Init, enabled), assignActivate), unknownFrmw), referenceClock), sync0CycleTime), sync1CycleTime), sync0ShiftTime), sync1ShiftTime));
        }

        public static bool operator ==(DistributedClock left, DistributedClock right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(DistributedClock left, DistributedClock right)
        {
            return !object.Equals(left, right);
        }
        public ushort assignActivate { get; set; }

        public bool unknownFrmw { get; set; }

        public bool referenceClock { get; set; }

        public uint sync0CycleTime { get; set; }

        public uint sync1CycleTime { get; set; }

        public int sync0ShiftTime { get; set; }

        public int sync1ShiftTime { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DistributedClock", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool enabledHasValue = false;
            bool assignActivateHasValue = false;
            bool unknownFrmwHasValue = false;
            bool referenceClockHasValue = false;
            bool sync0CycleTimeHasValue = false;
            bool sync1CycleTimeHasValue = false;
            bool sync0ShiftTimeHasValue = false;
            bool sync1ShiftTimeHasValue = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        {
                            continue;
                        }
                    case "enabled":
                        {
                            this.enabled = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            enabledHasValue = true;
                            continue;
                        }
                    case "assignActivate":
                        {
                            this.assignActivate = ushort.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            assignActivateHasValue = true;
                            continue;
                        }
                    case "unknownFrmw":
                        {
                            this.unknownFrmw = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            unknownFrmwHasValue = true;
                            continue;
                        }
                    case "referenceClock":
                        {
                            this.referenceClock = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            referenceClockHasValue = true;
                            continue;
                        }
                    case "sync0CycleTime":
                        {
                            this.sync0CycleTime = uint.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            sync0CycleTimeHasValue = true;
                            continue;
                        }
                    case "sync1CycleTime":
                        {
                            this.sync1CycleTime = uint.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            sync1CycleTimeHasValue = true;
                            continue;
                        }
                    case "sync0ShiftTime":
                        {
                            this.sync0ShiftTime = int.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            sync0ShiftTimeHasValue = true;
                            continue;
                        }
                    case "sync1ShiftTime":
                        {
                            this.sync1ShiftTime = int.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            sync1ShiftTimeHasValue = true;
                            continue;
                        }
                    default:
                        {
                            if (reader.Prefix != "xmlns")
                            {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            continue;
                        }
                }
            }
            SerializerHelper.ExpectAttribute(!enabledHasValue, "enabled");
            SerializerHelper.ExpectAttribute(!assignActivateHasValue, "assignActivate");
            SerializerHelper.ExpectAttribute(!unknownFrmwHasValue, "unknownFrmw");
            SerializerHelper.ExpectAttribute(!referenceClockHasValue, "referenceClock");
            SerializerHelper.ExpectAttribute(!sync0CycleTimeHasValue, "sync0CycleTime");
            SerializerHelper.ExpectAttribute(!sync1CycleTimeHasValue, "sync1CycleTime");
            SerializerHelper.ExpectAttribute(!sync0ShiftTimeHasValue, "sync0ShiftTime");
            SerializerHelper.ExpectAttribute(!sync1ShiftTimeHasValue, "sync1ShiftTime");
            if (!isEmpty)
            {

                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    default:
                                        {
                                            SerializerHelper.UnexpectedElement(reader);
                                            break;
                                        }
                                }

                                break;
                            }
                        case System.Xml.XmlNodeType.Comment:
                            {
                                break;
                            }
                        case System.Xml.XmlNodeType.Whitespace:
                            {
                                break;
                            }
                        default:
                            {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("DistributedClock", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("enabled", SerializerHelper.ToString(this.enabled));
            writer.WriteAttributeString("assignActivate", this.assignActivate.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("unknownFrmw", SerializerHelper.ToString(this.unknownFrmw));
            writer.WriteAttributeString("referenceClock", SerializerHelper.ToString(this.referenceClock));
            writer.WriteAttributeString("sync0CycleTime", this.sync0CycleTime.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("sync1CycleTime", this.sync1CycleTime.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("sync0ShiftTime", this.sync0ShiftTime.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("sync1ShiftTime", this.sync1ShiftTime.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
}
