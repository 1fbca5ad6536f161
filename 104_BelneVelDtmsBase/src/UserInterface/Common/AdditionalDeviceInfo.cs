/*
 * Holds a system tag and an X/Y position, and writes them to or reads them from one XML element
 * named by StartTag that carries the three values as attributes. The Point constructor copies the
 * point's coordinates. ReadXml and WriteXml map the same three attribute names in both directions,
 * and SerializerHelper checks the element and writes each attribute.
 */
using System;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.UserInterface.Common
{
    public class AdditionalDeviceInfo : IXmlWritable, IXmlReadable, IAdditionalDeviceInfo, IXmlSerializable
    {
        private const string PropertySystemTag = "SystemTag";
        private const string PropertyX = "X";
        private const string PropertyY = "Y";

        public AdditionalDeviceInfo(string systemTag, Point position)
        {
            SystemTag = systemTag;
            X = position.X;
            Y = position.Y;
        }

        public AdditionalDeviceInfo()
        {
        }

        public string SystemTag { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public static readonly string StartTag = "AdditionalDeviceInfo";

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Only SystemTag is reset here. X and Y keep their earlier values when their attribute is
        /// missing or fails to parse, so a fresh instance reads them as 0. Attributes are visited
        /// from the last index to the first, and any name other than the three known ones goes to
        /// SerializerHelper.UnexpectedAttribute.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // set the default values.
            SystemTag = null;

            // expect the start tag.
            SerializerHelper.Expect(reader, XmlNodeType.Element, StartTag, string.Empty);

            // read the attributes.
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                // move to the attribute.
                reader.MoveToAttribute(i);

                switch (reader.Name)
                {
                    case PropertySystemTag:
                        {
                            SystemTag = reader.Value;
                            break;
                        }
                    case PropertyX:
                        {
                            // TryParse uses the current culture, and an unparsable value leaves X
                            // unchanged instead of failing.
                            if (Double.TryParse(reader.Value, out var dummy))
                            {
                                X = dummy;
                            }
                            break;
                        }
                    case PropertyY:
                        {
                            if (Double.TryParse(reader.Value, out var dummy))
                            {
                                Y = dummy;
                            }
                            break;
                        }
                    default:
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                            break;
                        }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // start the tag.
            writer.WriteStartElement(StartTag);

            // write the tag's attributes.
            SerializerHelper.WriteAttribute(writer, PropertySystemTag, SystemTag);
            // Coordinates are written as whole numbers. Convert.ToInt32 rounds to the nearest
            // integer and sends halves to the even neighbour, so 12.5 is written as 12 and 13.5 as
            // 14, and the fraction is gone on the next read.
            SerializerHelper.WriteAttribute(writer, PropertyX, Convert.ToInt32(X));
            SerializerHelper.WriteAttribute(writer, PropertyY, Convert.ToInt32(Y));

            // end the tag.
            writer.WriteEndElement();
        }
    }
}
