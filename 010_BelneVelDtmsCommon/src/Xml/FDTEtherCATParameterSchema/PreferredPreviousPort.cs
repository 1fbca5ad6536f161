/*
 * Reads and writes the PreferredPreviousPort element of the EtherCAT parameter schema, whose five
 * values (port, system tag, vendor id, product code and bus address) are all attributes. ReadXml
 * expects the reader on that element, copies each known attribute into its property and records
 * which ones it saw, then passes those records to SerializerHelper.ExpectAttribute. It then reads
 * the element's content up to its end tag; no child elements are defined. WriteXml emits the same
 * five attributes in one element with no children, and GetSchema returns null as IXmlSerializable
 * permits.
 */
namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    /// <remarks/>
    [System.SerializableAttribute()]
    public class PreferredPreviousPort : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <remarks/>
        public string fdt_systemTag
        {
            // Filled from the fdt:systemTag attribute and written back as systemTag in the FDT
            // data types namespace.
            get;
            set;
        }

        /// <remarks/>
        public port port
        {
            get;
            set;
        }

        /// <remarks/>
        public uint vendorId
        {
            get;
            set;
        }

        /// <remarks/>
        public uint productCode
        {
            get;
            set;
        }

        /// <remarks/>
        public string busAddress
        {
            get;
            set;
        }


            /// <summary/>
            public System.Xml.Schema.XmlSchema GetSchema()
            {
                return null;
            }

            /// <summary>
            /// Reads the object from the specified XmlReader
            /// </summary>
            /// <param name="reader">The XmlReader</param>
            public void ReadXml(System.Xml.XmlReader reader)
            {
                SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "PreferredPreviousPort", "x-schema:FDTEtherCATParameterSchema.xml");
                // The method checks if the reader is initialized as IsEmptyElement hence the
                // following variable *must* be declared *before* accessing any attribute or reading
                bool isEmptyOrElementUsedValuesOnly = reader.IsEmptyElement;
                // One flag per attribute, set when that attribute has been read; the negated flags
                // are handed to ExpectAttribute after the loop.
                bool system_Expected = false;
                bool port_Expected = false;
                bool vendorId_Expected = false;
                bool productCode_Expected = false;
                bool busAddress_Expected = false;
                // Attributes are visited from last to first; order does not change the result
                // because each case assigns only its own property.
                for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                    reader.MoveToAttribute(i);
                    // Matching uses the qualified name, so fdt:systemTag and fdt:busAddress are
                    // recognised only with the literal prefix fdt; the same attribute under
                    // another prefix falls to the default case.
                    switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                        ;
                    case @"port":
                        {
                            // The text becomes a port value through EnumerationHelper; how unknown
                            // text is handled is up to that helper.
                            this.port = EnumerationHelper.Parseport(string.Intern(reader.Value));
                            port_Expected = true;
                            continue;
                        }
                        ;
                    case @"fdt:systemTag":
                        {
                            fdt_systemTag = string.Intern(reader.Value);
                            system_Expected = true;
                            continue;
                        }
                        ;
                    case @"vendorId":
                        {
                            // Parses decimal text with the invariant culture; "-1", "4294967296"
                            // or non-digit text makes UInt32.Parse throw, so a bad value stops the
                            // read here.
                            vendorId = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            vendorId_Expected = true;
                            continue;
                        }
                        ;
                    case @"productCode":
                        {
                            productCode = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            productCode_Expected = true;
                            continue;
                        }
                        ;
                    case @"fdt:busAddress":
                        {
                            busAddress = string.Intern(reader.Value);
                            busAddress_Expected = true;
                            continue;
                        }
                        ;
                    default:
                        {
                            // Namespace declarations such as xmlns:fdt are skipped; any other
                            // unknown attribute goes to UnexpectedAttribute and the loop moves on
                            // to the next attribute.
                            if (reader.Prefix == @"xmlns")
                            {
                                continue;
                            }
                            SerializerHelper.UnexpectedAttribute(reader);
                            break;
                        }
                        ;
                    }
                }

                // Each call gets true when its attribute was not seen, and names it without a
                // prefix, as WriteXml writes it.
                SerializerHelper.ExpectAttribute(!system_Expected, "systemTag");
                SerializerHelper.ExpectAttribute(!port_Expected, "port");
                SerializerHelper.ExpectAttribute(!vendorId_Expected, "vendorId");
                SerializerHelper.ExpectAttribute(!productCode_Expected, "productCode");
                SerializerHelper.ExpectAttribute(!busAddress_Expected, "busAddress");
                // A self-closing element has no content or end tag, so reading stops here and the
                // reader is left inside this element.
                if (!isEmptyOrElementUsedValuesOnly)
                {
                    // Stops at the first EndElement; comments and whitespace are passed over, any
                    // child element goes to UnexpectedElement and any other node type to
                    // UnexpectedNodeType.
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            return;
                        }
                        ;
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                            default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                                ;
                            }
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Comment:
                        {
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            break;
                        }
                        ;
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                        ;
                        }
                    }
                }
            }

            /// <summary>
            /// Serializes the object to the specified XmlWriter
            /// </summary>
            /// <param name="writer">The XmlWriter</param>
            public void WriteXml(System.Xml.XmlWriter writer)
            {
                // Attributes are always written in this order; a null fdt_systemTag or busAddress
                // is written by XmlWriter as an empty attribute, which ReadXml then reads back as
                // an empty string and counts as present.
                writer.WriteStartElement("PreferredPreviousPort", "x-schema:FDTEtherCATParameterSchema.xml");
                writer.WriteAttributeString("port", null, EnumerationHelper.ToString(this.port));
                writer.WriteAttributeString("systemTag", "x-schema:FDTDataTypesSchema.xml", fdt_systemTag);
                // Numbers are written as plain decimal, e.g. a vendorId of 2 becomes "2", which
                // the UInt32.Parse in ReadXml turns back into 2.
                writer.WriteAttributeString("vendorId", null, vendorId.ToString());
                writer.WriteAttributeString("productCode", null, productCode.ToString());
                writer.WriteAttributeString("busAddress", "x-schema:FDTDataTypesSchema.xml", busAddress);
                writer.WriteEndElement();
            }

    }
}
