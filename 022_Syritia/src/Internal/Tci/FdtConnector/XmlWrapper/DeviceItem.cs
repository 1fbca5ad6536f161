/*
 * Models one device of a subsystem in the TCI XML model, adding a module list, a system tag and a
 * device reference to the shared item state. The reader constructor fills it from a DeviceItem
 * element and its ParameterList and ModuleList children, passing the schema version on to the
 * module list; WriteInstanceToXml writes the same shape back. SystemTag is never read from or
 * written to XML, so it stays null until a caller sets it, and only the copy constructor carries
 * it over.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    using System;
    using System.Resources;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector.XmlWrapper;

    /// <summary>
    /// A device of a subsystem with its parameters and modules.
    /// </summary>
    public class DeviceItem : AbstractDeviceItem, IDeviceItem
    {
        private IModuleList moduleList;
        private string systemTag;
        private string deviceReference;

        public IModuleList ModuleList
        {
            get { return this.moduleList; }
            set { this.moduleList = value; }
        }

        public string SystemTag
        {
            get { return this.systemTag; }
            set { this.systemTag = value; }
        }

        /// <summary>
        /// The reference of the device in the calling system (schema "1.1"); the system tags of its modules start with it.
        /// </summary>
        public string DeviceReference
        {
            get { return this.deviceReference; }
            set { this.deviceReference = value; }
        }

        public override NodeType NodeType
        {
            get { return NodeType.Device; }
        }

        public DeviceItem(ResourceManager resourceManager, IParameterList parameterList, string name, bool isSelected, IModuleList moduleList)
            : base(resourceManager, parameterList, name, isSelected)
        {
            // The module list is stored as given and may be null; WriteInstanceToXml then leaves
            // it out.
            this.moduleList = moduleList;
        }

        /// <summary>
        /// Reads the attributes of the DeviceItem element, then its ParameterList and ModuleList children.
        /// </summary>
        public DeviceItem(ResourceManager resourceManager, string schemaVersion, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // A missing DeviceReference attribute leaves null, which also keeps the attribute out
            // of the written XML.
            this.deviceReference = xmlReader.GetAttribute("DeviceReference");
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                // An element without a ParameterList or ModuleList child keeps a null parameter
                // list or module list. The continue statements only move on to the next node of
                // the subtree.
                if (subTreeReader.NodeType == XmlNodeType.Element)
                {
                    switch (subTreeReader.LocalName)
                    {
                        case "ParameterList":
                            this.ParameterList = new ParameterList(this.resourceManager, subTreeReader);
                            continue;
                        case "ModuleList":
                            this.moduleList = new ModuleList(this.resourceManager, schemaVersion, subTreeReader);
                            continue;
                        default:
                            continue;
                    }
                }
            }

            subTreeReader.Close();
        }

        public DeviceItem(DeviceItem deviceItem)
            : base(deviceItem)
        {
            if (deviceItem.ModuleList != null)
            {
                // Deep copy of the module list; a null list stays null. The system tag and device
                // reference are copied as well, so the copy carries a tag that the reader path
                // would not have set.
                this.moduleList = deviceItem.ModuleList.Clone() as IModuleList;
            }

            this.systemTag = GetClonedString(deviceItem.SystemTag);
            this.deviceReference = GetClonedString(deviceItem.DeviceReference);
        }

        public override object Clone()
        {
            return new DeviceItem(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("DeviceItem");
            xmlWriter.WriteAttributeString("Name", this.Name);
            // IsSelected is written only when true, as "True". The reader treats a missing
            // attribute as false, so the value survives a write and read.
            if (this.IsSelected)
            {
                xmlWriter.WriteAttributeString("IsSelected", this.IsSelected.ToString());
            }

            if (this.deviceReference != null)
            {
                xmlWriter.WriteAttributeString("DeviceReference", this.deviceReference);
            }

            // Parameters are written before modules, and either is skipped when null.
            if (this.ParameterList != null)
            {
                this.ParameterList.WriteInstanceToXml(xmlWriter);
            }

            if (this.moduleList != null)
            {
                this.moduleList.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }
    }
}
