/*
 * Round-trips a "HideType" element: optional RevisionNo and ProductCode attributes with Specified
 * flags, a ProductRevision attribute without one, and a text or CDATA body held in Type. ReadXml
 * clears only the two flags before parsing attributes and then reads the body, treating anything
 * other than text, CDATA, comments and whitespace as an unexpected node; WriteXml writes the
 * flagged attributes, ProductRevision always, and the body as CDATA when it is non-null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{

    internal class HideType : IXmlReadable, IXmlWritable
    {

        /// <summary>
        /// ProductRevision is taken from the raw attribute value with no parsing and has no
        /// Specified flag, so WriteXml always passes it along.
        /// </summary>
        private string productRevisionField;

        private uint revisionNumberField;

        private bool revisionNumberFieldSpecified;

        private uint productCodeField;

        private bool productCodeFieldSpecified;

        /// <summary>
        /// Unlike DeviceType, this body has no Specified flag; a null Type is what tells WriteXml
        /// to omit the CDATA section.
        /// </summary>
        private string type;

        public string ProductRevision
        {
            get
            {
                return this.productRevisionField;
            }
            set
            {
                this.productRevisionField = value;
            }
        }

        public uint RevisionNumber
        {
            get
            {
                return this.revisionNumberField;
            }
            set
            {
                this.revisionNumberField = value;
            }
        }

        public bool RevisionNumberSpecified
        {
            get
            {
                return this.revisionNumberFieldSpecified;
            }
            set
            {
                this.revisionNumberFieldSpecified = value;
            }
        }

        public uint ProductCode
        {
            get
            {
                return this.productCodeField;
            }
            set
            {
                this.productCodeField = value;
            }
        }

        public bool ProductCodeSpecified
        {
            get
            {
                return this.productCodeFieldSpecified;
            }
            set
            {
                this.productCodeFieldSpecified = value;
            }
        }

        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public void ReadXml(XmlReader reader)
        {
            // Taken before moving to any attribute, since IsEmptyElement reflects only the element
            // node the reader starts on.
            var isEmpty = reader.IsEmptyElement;

            // read the attributes

            this.RevisionNumberSpecified = false;
            // Only the two numeric flags are reset; ProductRevision and Type keep their earlier
            // values when this element does not supply new ones.
            this.ProductCodeSpecified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "RevisionNo":
                        // Both numeric attributes go through
                        // EtherCatSerializerHelper.ReadContentAsEtherCatUInt, the same parser used
                        // for the device Type element.
                        this.RevisionNumber = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        this.RevisionNumberSpecified = true;
                        continue;
                    case "ProductCode":
                        this.ProductCode = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        this.ProductCodeSpecified = true;
                        continue;
                    case "ProductRevision":
                        this.ProductRevision = reader.Value;
                        continue;
                    default:
                        // Prefixed namespace declarations are skipped; any other unknown attribute
                        // is passed to UnexpectedAttribute, and the loop continues if that call
                        // returns.
                        if (reader.Prefix == "xmlns")
                        {
                            continue;
                        }

                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            if (isEmpty)
            {
                // exit in case of an empty element
                return;
            }


            var end = false;
            // move into the elements

            while (!end && reader.Read())
            {
                // There is no Element case, so a child element reaches the default branch and
                // UnexpectedNodeType rather than UnexpectedElement.
                switch (reader.NodeType)
                {
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                        // Each text or CDATA node replaces Type, so a body split by a comment
                        // keeps only its last part.
                        this.Type = reader.Value;
                        continue;
                    case XmlNodeType.Comment:
                    case XmlNodeType.Whitespace:
                        continue;
                    case XmlNodeType.EndElement:
                        end = true;
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        continue;

                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("HideType");

            if (this.RevisionNumberSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "RevisionNo", this.RevisionNumber);
            }

            if (this.ProductCodeSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "ProductCode", this.ProductCode);
            }

            SerializerHelper.WriteAttribute(writer, "ProductRevision", ProductRevision);

            // CDATA is written after all attributes; an empty string still produces an empty CDATA
            // section, since only null is skipped.
            if (this.Type != null)
            {
                writer.WriteCData(Type);
            }

            writer.WriteEndElement();
        }
    }
}
