/*
 * Reads a ProfileUnitDiagTypeItem element: an optional API attribute, a required
 * UserStructureIdentifier attribute, and any number of Ref children, gathered in document order
 * into the Refs array. Each Ref is read by its own ReadXml, and the loop relies on it leaving the
 * reader on that Ref's last node.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class ProfileUnitDiagTypeItem : IXmlReadable
    {
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ProfileUnitDiagTypeItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            var empty = reader.IsEmptyElement;

            // Created before the attributes are read but filled only by the child loop.
            var refs = new List<Ref>();

            // Reverse walk: with attributes API and UserStructureIdentifier, i=2 reads index 1 and
            // i=1 reads index 0. The result is the same in either order.
            for (int i = reader.AttributeCount; i > 0; i--)
            {
                reader.MoveToAttribute(i - 1);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "API":
                        this.Api = SerializerHelper.ReadContentAsUInt(reader);
                        this.ApiSpecified = true;
                        continue;
                    case "UserStructureIdentifier":
                        this.UserStructureIdentifier = SerializerHelper.ReadContentAsUShort(reader);
                        // The flag lets a present identifier of 0 be told apart from a missing
                        // one.
                        this.UserStructureIdentifierSpecified = true;
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            // Checked even for an empty element, before any Ref is read, with a null namespace for
            // the unprefixed attribute.
            SerializerHelper.ExpectIf(reader, !UserStructureIdentifierSpecified, XmlNodeType.Attribute, "UserStructureIdentifier", null);
            if (!empty)
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Ref":
                                    {
                                        var @ref = new Ref();
                                        @ref.ReadXml(reader);
                                        refs.Add(@ref);
                                        break;
                                    }
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // Always assigned, so an element with no Ref children gives an empty array.
            this.Refs = refs.ToArray();
        }

        #region Properties
        /// <summary>
        /// Stays 0, with ApiSpecified false, when the API attribute is missing.
        /// </summary>
        public uint Api { get; set; }

        public bool ApiSpecified { get; set; }

        public Ref[] Refs { get; set; }

        public ushort UserStructureIdentifier { get; set; }

        public bool UserStructureIdentifierSpecified { get; set; }

        #endregion

    }
}
