/*
 * Base for GSDML process data elements that differ only in their element name. A subclass passes
 * that name to the constructor, and ReadXml then checks the start tag against it, reads the
 * Consistency attribute and collects DataItem children. Items whose data type fails
 * IsSupportedProfinetDataType are still read, so the reader moves past them, but they are left out
 * of DataItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public abstract class ProcessData : IXmlReadable, IProcessData
    {
        protected ProcessData(string elementName)
        {
            // An empty name is rejected with the same ArgumentNullException as a null one.
            if (string.IsNullOrEmpty(elementName))
            {
                throw new ArgumentNullException("elementName");
            }
            ElementName = elementName;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, ElementName, "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            var empty = reader.IsEmptyElement;

            // attributes
            for (int i = reader.AttributeCount; i > 0; i--)
            {
                reader.MoveToAttribute(i - 1);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "Consistency":
                        // Interning lets equal Consistency strings from many elements share one
                        // instance.
                        this.Consistency = string.Intern(reader.ReadContentAsString());
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }

            // elements
            var dataItems = new List<IDataItem>();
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
                                case "DataItem":
                                    {
                                        var dataItem = new DataItem();
                                        dataItem.ReadXml(reader);
                                        // An unsupported item is read in full, which keeps the
                                        // reader in step, but it never reaches DataItems.
                                        if (dataItem.DataType.IsSupportedProfinetDataType()) dataItems.Add(dataItem);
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
            // Always assigned, so after ReadXml DataItems is an empty array, not null, when the
            // element is empty or holds no supported items.
            this.DataItems = dataItems.ToArray();
        }

        /// <summary>
        /// Set once in the constructor and used only as the expected tag name in ReadXml.
        /// </summary>
        private string ElementName { get; set; }

        #region Properties
        public string Consistency { get; set; }

        public IDataItem[] DataItems { get; set; }

        #endregion

    }
}
