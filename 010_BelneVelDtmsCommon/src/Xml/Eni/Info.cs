/*
 * Maps the children of an Info element to fields and back: name, physical and auto-increment
 * addresses, physics, vendor, product, revision and serial numbers, and a product revision string.
 * ReadXml parses the numeric children as invariant-culture Int32 values and sets a Specified flag
 * for each. String fields stay null when absent. WriteXml writes the Info element back with each
 * numeric child only when flagged and each string only when not null, in a fixed order whatever
 * order was read.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.Eni
{
    /// <summary>
    /// Integer fields come from Int32.Parse, so a value above 2147483647 raises OverflowException
    /// and non-decimal text such as "0x2" raises FormatException.
    /// </summary>
    public class Info : IXmlSerializable, IXmlWritable, IXmlReadable   
    {            
        public string Name { get; set; }
        public int PhysAddr { get; set; }
        public bool PhysAddrSpecified { get; set; }
        public int AutoIncAddr { get; set; }
        public bool AutoIncAddrSpecified { get; set; }
        public string Physics { get; set; }
        public int VendorId { get; set; }
        public bool VendorIdSpecified { get; set; }
        public int ProductCode { get; set; }
        public bool ProductCodeSpecified { get; set; }
        public int RevisionNo { get; set; }
        public bool RevisionNoSpecified { get; set; }
        public int SerialNo { get; set; }
        public bool SerialNoSpecified { get; set; }
        public string ProductRevision { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Info");
            // Read here because after the attribute loop the reader sits on an attribute, where
            // IsEmptyElement is false.
            var isEmptyElement = reader.IsEmptyElement;

            //  attributes
            for (var index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);

                // Info takes no attributes of its own. Namespace declarations and the two xsi
                // schema hints are passed over, and every other attribute goes to
                // SerializerHelper.UnexpectedAttribute.
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": break;
                    case "xsi:schemaLocation": break;
                    case "xsi:noNamespaceSchemaLocation": break;
                    default: 
                        if (reader.Prefix == "xmlns")
                            break;

                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (!isEmptyElement)
            {
                // Each ReadString leaves the reader on its child's end tag, which the next Read
                // steps past. Only Info's own closing tag ends the loop, and the reader is left
                // there. An empty element skips the loop, and fields keep any earlier values.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (reader.LocalName)
                            {
                                case "Name":
                                    // A repeated Name, like any repeated child here, overwrites
                                    // the earlier value.
                                    this.Name = reader.ReadString();
                                    continue;

                                case "PhysAddr":
                                    this.PhysAddr = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.PhysAddrSpecified = true;
                                    continue;

                                case "AutoIncAddr":
                                    this.AutoIncAddr = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.AutoIncAddrSpecified = true;
                                    continue;

                                case "Physics":
                                    this.Physics = reader.ReadString();
                                    continue;

                                case "VendorId":
                                    this.VendorId = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.VendorIdSpecified = true;
                                    continue;

                                case "ProductCode":
                                    this.ProductCode = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.ProductCodeSpecified = true;
                                    continue;

                                case "RevisionNo":
                                    this.RevisionNo = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.RevisionNoSpecified = true;
                                    continue;

                                case "SerialNo":
                                    this.SerialNo = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.SerialNoSpecified = true;
                                    continue;

                                case "ProductRevision":
                                    this.ProductRevision = reader.ReadString();
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }


                        // Comments and whitespace between children are passed over. Text or other
                        // nodes directly under Info go to SerializerHelper.UnexpectedNodeType.
                        case XmlNodeType.Comment: continue;
                        case XmlNodeType.Whitespace: continue;

                        default: SerializerHelper.UnexpectedNodeType(reader); continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Info");


            // Name goes out through the CDATA helper, unlike Physics and ProductRevision.
            // ReadString joins CDATA and text when it is read back.
            if (this.Name != null)
                SerializerHelper.WriteElementCData(writer, "Name", this.Name);

            if (this.PhysAddrSpecified)
                SerializerHelper.WriteElement(writer, "PhysAddr", this.PhysAddr);

            if (this.AutoIncAddrSpecified)
                SerializerHelper.WriteElement(writer, "AutoIncAddr", this.AutoIncAddr);

            if (this.Physics != null)
                SerializerHelper.WriteElement(writer, "Physics", this.Physics);

            // A value set in code without its flag is dropped: VendorId 2 with VendorIdSpecified
            // false writes no VendorId element.
            if (this.VendorIdSpecified)
                SerializerHelper.WriteElement(writer, "VendorId", this.VendorId);

            if (this.ProductCodeSpecified)
                SerializerHelper.WriteElement(writer, "ProductCode", this.ProductCode);

            if (this.RevisionNoSpecified)
                SerializerHelper.WriteElement(writer, "RevisionNo", this.RevisionNo);

            if (this.SerialNoSpecified)
                SerializerHelper.WriteElement(writer, "SerialNo", this.SerialNo);

            if (this.ProductRevision != null)
                SerializerHelper.WriteElement(writer, "ProductRevision", this.ProductRevision);


            writer.WriteEndElement();
        }
    }
}
