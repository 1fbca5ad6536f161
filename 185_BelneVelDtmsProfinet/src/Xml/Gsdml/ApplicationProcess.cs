/*
 * Reads the ApplicationProcess element of a GSDML device description into arrays of device access
 * points, modules, submodules, values, channel diagnostics, graphics, categories and unit
 * diagnostic types, plus an external text list. ReadXml expects the reader on the opening element
 * and passes any attribute that is not a namespace declaration to SerializerHelper. It then walks
 * the direct children, choosing a reader for each list by its local name; most lists go to
 * SerializerHelper.ReadArray with their item element name. The submodule list goes to
 * ReadSubmoduleList, which picks a class for each item element. A list that appears twice replaces
 * the earlier result.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class ApplicationProcess : IXmlReadable, IApplicationProcess
    {
        public ApplicationProcess()
        {
            // Empty arrays rather than null let callers enumerate lists the document omits;
            // DeviceAccessPointList and ExternalTexts get no default here and stay null until
            // read.
            ModuleList = new ModuleItem[0];
            SubmoduleList = new AnySubmoduleItemBase[0];
            Categories = new Category[0];
            ChannelDiagsItemBase = new ChannelDiagItemBase[0];
            ValueList = new ValueItem[0];
            Graphics = new Graphic[0];
            UnitDiagTypeItems = new UnitDiagTypeItem[0];
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ApplicationProcess", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // Captured before the attribute loop because IsEmptyElement reports false once the
            // reader sits on an attribute, which would send an empty element into the child loop.
            bool IsEmptyElement = reader.IsEmptyElement;
            // Read Attribut
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // Namespace declarations, default or prefixed, are the only attributes this
                // element accepts without a report.
                if (reader.Name == "xmlns" || reader.Prefix == "xmlns") continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!IsEmptyElement)
            {
                // Each Read steps to the next node; the loop needs every child reader to stop on
                // its own last node, so the next end tag met here is this element's own.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Whitespace) continue;
                    if (reader.NodeType == XmlNodeType.Comment) continue;
                    if (reader.NodeType == XmlNodeType.EndElement) break;
                    // Text and other non-element nodes are reported and passed over, and the loop
                    // goes on with the next node.
                    if (reader.NodeType != XmlNodeType.Element) { SerializerHelper.UnexpectedNodeType(reader); continue; }
                    switch (reader.LocalName)
                    {
                        case "DeviceAccessPointList":
                            DeviceAccessPointList = SerializerHelper.ReadArray<DeviceAccessPointItem>(reader, "DeviceAccessPointItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                            break;
                        case "ModuleList":
                            ModuleList = SerializerHelper.ReadArray<ModuleItem>(reader, "ModuleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                            break;
                        case "SubmoduleList":
                            ReadSubmoduleList(reader);
                            break;
                        case "ValueList":
                            ValueList = SerializerHelper.ReadArray<ValueItem>(reader, "ValueItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                            break;
                        case "ChannelDiagList":
                            // Three item element names map to three classes sharing
                            // ChannelDiagItemBase, so system-defined and profile diagnostics keep
                            // their own types within one array.
                            ChannelDiagsItemBase = SerializerHelper.ReadArray<ChannelDiagItemBase,ChannelDiagItem,SystemDefinedChannelDiagItem,ProfileChannelDiagItem>(reader, "ChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", "SystemDefinedChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile", "ProfileChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                            break;
                        case "GraphicsList":
                            Graphics = SerializerHelper.ReadArray<Graphic>(reader, "GraphicItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                            break;
                        case "CategoryList":
                            Categories = SerializerHelper.ReadArray<Category>(reader, "CategoryItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                            break;
                        case "ExternalTextList":
                            ExternalTexts = new ExternalTextList();
                            ExternalTexts.ReadXml(reader);
                            break;
                        case "UnitDiagTypeList":
                            UnitDiagTypeItems = SerializerHelper.ReadArray<UnitDiagTypeItem>(reader, "UnitDiagTypeItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                            break;
                        case "LogBookEntryList":
                            // Logbook entries are passed over up to their end tag, including their
                            // children, and are not kept in the model.
                            reader.ReadSubtree().Dispose();
                            // Disposing the subtree reader leaves the outer reader on the list's
                            // end tag, so the next Read moves past it instead of the loop taking
                            // it as this element's end.
                            break;
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Has no initializer and a private setter: only ReadXml fills it, and it is null when the
        /// document has no DeviceAccessPointList.
        /// </summary>
        public IDeviceAccessPointItem[] DeviceAccessPointList { get; private set; }
        public IModuleItem[] ModuleList { get; set; }
        public IAnySubmoduleItemBase[] SubmoduleList { get; set; }
        public IValueItem[] ValueList { get; set; }
        public IXmlReadable[] ChannelDiagsItemBase { get; set; }
        public IGraphic[] Graphics { get; set; }
        public ICategory[] Categories { get; set; }
        public IExternalTextList ExternalTexts { get; set; }
        public IUnitDiagTypeItem[] UnitDiagTypeItems { get; set; }

        /// <summary>
        /// Reads SubmoduleList by hand rather than through ReadArray because its items come as two
        /// element kinds that need different classes; the reader must be on the SubmoduleList start
        /// tag.
        /// </summary>
        private void ReadSubmoduleList(XmlReader reader)
        {
            List<AnySubmoduleItemBase> list = new List<AnySubmoduleItemBase>();
            // An empty SubmoduleList element skips the loop and yields an empty array.
            if(!reader.IsEmptyElement)
            {
                while(reader.Read())
                {
                    if(reader.NodeType == XmlNodeType.Whitespace) continue;
                    if(reader.NodeType == XmlNodeType.Comment) continue;
                    if(reader.NodeType == XmlNodeType.EndElement) break;
                    if(reader.NodeType != XmlNodeType.Element) { SerializerHelper.UnexpectedNodeType(reader); continue; }
                    switch(reader.LocalName)
                    {
                        case "SubmoduleItem":
                            {
                                var item = new SubmoduleItem();
                                item.ReadXml(reader);
                                list.Add(item);
                            }
                            break;
                        case "PortSubmoduleItem":
                            {
                                // PortSubmoduleItem elements are built as
                                // PortSubmoduleItemPluggable, so port items in this list carry
                                // that class.
                                var item = new PortSubmoduleItemPluggable();
                                item.ReadXml(reader);
                                list.Add(item);
                            }
                            break;
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                    }
                }
            }
            // The result replaces whatever was set before, including the constructor's empty
            // array.
            SubmoduleList = list.ToArray();
        }
    }
}
