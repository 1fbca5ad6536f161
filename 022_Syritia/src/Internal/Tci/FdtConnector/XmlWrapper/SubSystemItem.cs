namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector;
    using Syritia.Tci.FdtConnector.XmlWrapper;

    #endregion

    /// <summary>
    /// Class that holds information about SubSystemItem. 
    /// </summary>
    public class SubSystemItem : AbstractBaseElement, ISubSystemItem
    {
        #region Instance Variables

        /// <summary>
        /// The device list for this SubSystemItem.
        /// </summary>
        private IDeviceList deviceList;

        /// <summary>
        /// The parent of this SubSystemItem.
        /// </summary>
        private IAbstractItem parent;

        /// <summary>
        /// List of usable dtm proxies that fulfill the criterias for fitting to at least one device in device list.
        /// </summary>
        private readonly IList<IDtmProxy> usableDtmProxies;

        /// <summary>
        /// The dtm proxy that is selected as gateway dtm by the user.
        /// </summary>
        private IDtmProxy selectedDtmProxy;

        /// <summary>
        /// The bus address.
        /// </summary>
        private string busAddress;

        /// <summary>
        /// The name of the subsystem.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// The id of the subsystem.
        /// </summary>
        private readonly string id;

        /// <summary>
        /// The bus category.
        /// </summary>
        private readonly string busCategory;

        /// <summary>
        /// Flag whether a dtm must be chosen in this subsystem.
        /// </summary>
        private bool isRequired;

        /// <summary>
        /// Flag whether this subsystem is potentially usable.
        /// </summary>
        private bool isUsable;

        /// <summary>
        /// Flag whether a communication server should be used.
        /// </summary>
        private bool useCommunicationServer;

        /// <summary>
        /// The index of the selected entry.
        /// </summary>
        private int indexOfSelectedEntry;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Parent.
        /// </summary>
        public IAbstractItem Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        /// <summary>
        /// Gets the DeviceList.
        /// </summary>
        public IDeviceList DeviceList
        {
            get { return this.deviceList; }
        }

        /// <summary>
        /// Gets the Name of subsystem.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the Id of subsystem.
        /// </summary>
        public string Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// Gets the Bus Category.
        /// </summary>
        public string BusCategory
        {
            get { return this.busCategory; }
        }

        /// <summary>
        /// Gets the liste of usable dtm proxies.
        /// </summary>
        public IList<IDtmProxy> UsableDtmProxies
        {
            get { return this.usableDtmProxies; }
        }

        /// <summary>
        /// Gets or sets the selected DTM proxy.
        /// </summary>
        public IDtmProxy SelectedDtmProxy
        {
            get { return this.selectedDtmProxy; }
            set { this.selectedDtmProxy = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is required that a dtm is chosen in this subsystem.
        /// </summary>
        public bool IsRequired
        {
            get { return this.isRequired; }
            set { this.isRequired = value; }
        }

        /// <summary>
        /// Gets the system tag of this subsystem.
        /// </summary>
        public string SystemTag
        {
            // The system tag is the subsystem id, so changing the id changes the tag too.
            get { return this.Id; }
        }

        /// <summary>
        /// Gets a value indicating whether the subsystem is selected or not.
        /// </summary>
        public bool IsSelected
        {
            // The value is fixed at false, whatever proxy is selected.
            get { return false; }  // Always return false.
        }

        /// <summary>
        /// Gets or sets a value indicating whether a communication server should be used when creating the communication channel.
        /// </summary>
        public bool UseCommunicationServer
        {
            get { return this.useCommunicationServer; }
            set { this.useCommunicationServer = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this subsystem is a potentialy usable subsystem (but not necessarily in the current dtm switch constellation).
        /// </summary>
        public bool IsUsable
        {
            get { return this.isUsable; }
            set { this.isUsable = value; }
        }

        /// <summary>
        /// Gets the configuration status.
        /// </summary>
        public ConfigurationStatus ConfigurationStatus
        {
            get
            {
                // A selected gateway proxy wins even when the usable list is empty; only without a
                // selection does an empty usable list report a missing channel.
                if (this.selectedDtmProxy != null)
                {
                    return ConfigurationStatus.Gateway;
                }
                else if (this.usableDtmProxies == null || this.usableDtmProxies.Count < 1)
                {
                    return ConfigurationStatus.ChannelMissing;
                }
                else
                {
                    return ConfigurationStatus.None;
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected entry.
        /// </summary>
        public int IndexOfSelectedEntry
        {
            get { return this.indexOfSelectedEntry; }
            set { this.indexOfSelectedEntry = value; }
        }

        /// <summary>
        /// Gets or sets the BusAddress.
        /// </summary>
        public string BusAddress
        {
            get { return this.busAddress; }
            set { this.busAddress = value; }
        }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSystemItem"/> class with difine SubSystemItem.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="schemaVersion">The schema version of the xml description.</param>
        /// <param name="deviceList">The device list of this subsystem item.</param>
        /// <param name="name">The name of this subsystem item.</param>
        /// <param name="id">The id.</param>
        /// <param name="busCategory">The bus category.</param>
        public SubSystemItem(ResourceManager resourceManager, string schemaVersion, IDeviceList deviceList, string name, string id, string busCategory)
            : base(resourceManager)
        {
            // The usable proxy list starts empty here and is filled by callers through the
            // returned list.
            this.usableDtmProxies = new List<IDtmProxy>(5);
            this.deviceList = deviceList;
            // The device list is required in this overload; the one without a device list leaves
            // it null.
            if (this.deviceList == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DeviceList", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("deviceList");
            }

            this.name = name;
            if (this.name == null || this.name.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Name", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("name");
            }

            this.id = id;
            // An empty id is accepted here, while the XML overload rejects an empty ID attribute.
            if (this.id == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Id", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("id");
            }

            // The bus category is only read and checked for schema "1.1"; for any other version it
            // stays null and no BusCategory attribute is written. A null schemaVersion throws
            // NullReferenceException here.
            if (schemaVersion.Equals("1.1"))
            {
                this.busCategory = busCategory;
                if (this.busCategory == null || this.busCategory.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.BusCategory", System.Diagnostics.TraceEventType.Error);
                    throw new ArgumentNullException("busCategory");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSystemItem"/> class with difine SubSystemItem.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="schemaVersion">The schema version of the xml description.</param>
        /// <param name="name">The name of this subsystem item.</param>
        /// <param name="id">The id.</param>
        /// <param name="busCategory">The bus category.</param>
        public SubSystemItem(ResourceManager resourceManager, string schemaVersion, string name, string id, string busCategory) 
            : base(resourceManager)
        {
            this.usableDtmProxies = new List<IDtmProxy>(5);
            this.name = name;
            if (this.name == null || this.name.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Name", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("name");
            }

            this.id = id;
            if (this.id == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Id", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("id");
            }

            if (schemaVersion.Equals("1.1"))
            {
                this.busCategory = busCategory;
                if (this.busCategory == null || this.busCategory.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.BusCategory", System.Diagnostics.TraceEventType.Error);
                    throw new ArgumentNullException("busCategory");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSystemItem"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="schemaVersion">The schema version.</param>
        /// <param name="xmlReader">The XML reader.</param>
        public SubSystemItem(ResourceManager resourceManager, string schemaVersion, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.usableDtmProxies = new List<IDtmProxy>(5);
            // Attributes are read before the subtree loop, because reading moves the reader away
            // from the element that carries them.
            this.name = xmlReader.GetAttribute("Name");
            if (this.name == null || this.name.Length < 1)
            {
                throw new ArgumentNullException("Name");
            }

            this.id = xmlReader.GetAttribute("ID");
            if (this.id == null || this.id.Length < 1)
            {
                throw new ArgumentNullException("id");
            }

            if (schemaVersion.Equals("1.1"))
            {
                this.busCategory = xmlReader.GetAttribute("BusCategory");
                if (this.busCategory == null || this.busCategory.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.BusCategory", System.Diagnostics.TraceEventType.Error);
                    throw new ArgumentNullException("busCategory");
                }
            }

            // The loop tests the outer reader's node, which stands on the same node as the subtree
            // reader while it is open. If several DeviceList elements occur, the last one wins; if
            // none occur, deviceList stays null.
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "DeviceList")
                {
                    this.deviceList = new DeviceList(this.resourceManager, schemaVersion, xmlReader);
                }
            }

            // Closing the subtree reader moves the outer reader to the end of this SubsystemItem,
            // so the caller can go on with the next sibling.
            subTreeReader.Close();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSystemItem"/> class with given sub system item.
        /// </summary>
        /// <param name="subSystemItem">SubSystemItem to copy with.</param>
        public SubSystemItem(SubSystemItem subSystemItem)
            : base(subSystemItem)
        {
            // The copy is deep: device list, selected proxy and each usable proxy are cloned, so
            // changes to the copy do not reach the source. Parent, bus address, IsUsable,
            // UseCommunicationServer and IndexOfSelectedEntry are not copied and keep their
            // default values.
            this.usableDtmProxies = new List<IDtmProxy>(subSystemItem.UsableDtmProxies.Count);
            if (subSystemItem.DeviceList != null)
            {
                this.deviceList = subSystemItem.DeviceList.Clone() as IDeviceList;
            }

            this.name = GetClonedString(subSystemItem.Name);
            this.id = GetClonedString(subSystemItem.Id);
            // The bus category is null for schemas other than "1.1", so it is only cloned when
            // present.
            if (subSystemItem.BusCategory != null)
            {
                this.busCategory = GetClonedString(subSystemItem.BusCategory);
            }
            
            this.isRequired = subSystemItem.IsRequired;
            if (subSystemItem.SelectedDtmProxy != null)
            {
                this.selectedDtmProxy = subSystemItem.SelectedDtmProxy.Clone() as IDtmProxy;
            }

            if (subSystemItem.UsableDtmProxies != null)
            {
                foreach (IDtmProxy usableDtmProxy in subSystemItem.UsableDtmProxies)
                {
                    this.usableDtmProxies.Add((IDtmProxy)usableDtmProxy.Clone());
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>
        /// Cloned object.
        /// </returns>
        public override object Clone()
        {
            return new SubSystemItem(this);
        }

        /// <summary>
        /// Writes the instance to XML.
        /// </summary>
        /// <param name="xmlWriter">XML writer object.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // Only ID, Name, BusCategory and the device list are written; selection state, proxies
            // and flags are runtime values that do not go into the XML.
            xmlWriter.WriteStartElement("SubsystemItem");            
            xmlWriter.WriteAttributeString("ID", this.id);
            xmlWriter.WriteAttributeString("Name", this.Name);
            if (busCategory != null)
            {
                xmlWriter.WriteAttributeString("BusCategory", this.busCategory);
            }

            if (this.deviceList != null)
            {
                this.deviceList.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Reads the instance from XML.
        /// </summary>
        /// <param name="schemaVersion">The schema version.</param>
        /// <param name="xmlReader">The XML reader.</param>
        public void ReadInstanceFromXml(string schemaVersion, XmlReader xmlReader)
        {
            // This replaces the device list of an item built without XML; a SubsystemItem with no
            // DeviceList child keeps the current list.
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "DeviceList")
                {
                    this.deviceList = new DeviceList(this.resourceManager, schemaVersion, xmlReader);
                }
            }

            subTreeReader.Close();
        }

        #endregion
    }
}
