/*
 * Holds the ordered device items of a DeviceList element. Items come from a caller's list, from
 * every DeviceItem element under the reader's current element, or from a deep copy of another
 * list. WriteInstanceToXml writes them back one by one inside a DeviceList element, keeping their
 * order.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector.XmlWrapper;

    /// <summary>
    /// Ordered collection of device items written as a DeviceList element.
    /// </summary>
    public class DeviceList : AbstractBaseElement, IDeviceList
    {
        private readonly IList<IDeviceItem> deviceItems;

        public IList<IDeviceItem> DeviceItems
        {
            get { return this.deviceItems; }
        }

        /// <summary>
        /// The caller's list is kept as is; a null or empty list is rejected.
        /// </summary>
        public DeviceList(ResourceManager resourceManager, IList<IDeviceItem> deviceItems)
            : base(resourceManager)
        {
            this.deviceItems = deviceItems;
            // An empty list is logged and rejected with the same ArgumentNullException as a null
            // one.
            if (this.deviceItems == null || this.deviceItems.Count == 0)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DeviceItems", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("deviceItems");
            }
        }

        /// <summary>
        /// Collects every DeviceItem element of the DeviceList the reader stands on, in document order.
        /// </summary>
        public DeviceList(ResourceManager resourceManager, string schemaVersion, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Unlike the value constructor, an element with no DeviceItem children yields an empty
            // list without error. The schema version is handed to each DeviceItem unchanged.
            this.deviceItems = new List<IDeviceItem>(3);
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                if (subTreeReader.NodeType == XmlNodeType.Element && subTreeReader.LocalName == "DeviceItem")
                {
                    this.deviceItems.Add(new DeviceItem(this.resourceManager, schemaVersion, subTreeReader));
                }
            }

            // Closing the subtree reader moves the outer reader to the end of the DeviceList
            // element, so the caller resumes after it.
            subTreeReader.Close();
        }

        public DeviceList(DeviceList deviceList)
            : base(deviceList)
        {
            // Each item is cloned, so the copy owns independent items. An item whose clone is not
            // an IDeviceItem is added as null.
            this.deviceItems = new List<IDeviceItem>(deviceList.DeviceItems.Count);
            foreach (IDeviceItem deviceItem in deviceList.DeviceItems)
            {
                this.deviceItems.Add(deviceItem.Clone() as IDeviceItem);
            }
        }

        public override object Clone()
        {
            return new DeviceList(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("DeviceList");
            // An empty list, which the reader constructor can produce, writes an empty DeviceList
            // element.
            foreach (IDeviceItem deviceItem in this.deviceItems)
            {
                deviceItem.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }
    }
}
