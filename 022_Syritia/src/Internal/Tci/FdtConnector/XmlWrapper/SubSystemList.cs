namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector.XmlWrapper;

    #endregion

    /// <summary>
    /// Class that holds information about SubSystemList. 
    /// </summary>
    public class SubSystemList : AbstractBaseElement, ISubSystemList
    {
        #region Instance Variables

        /// <summary>
        /// List of SubsystemItems.
        /// </summary>
        private readonly IList<ISubSystemItem> subSystemItems;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the SubSystemItems.
        /// </summary>
        public IList<ISubSystemItem> SubSystemItems
        {
            get { return this.subSystemItems; }
        }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSystemList"/> class with given list of SubSystemItems.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="subSystemItems">List of SubSystemItems.</param>
        public SubSystemList(ResourceManager resourceManager, IList<ISubSystemItem> subSystemItems)
            : base(resourceManager)
        {
            this.subSystemItems = subSystemItems;
            // An empty list is rejected as well as null, so a list built this way always holds at
            // least one item.
            if (this.subSystemItems == null || this.subSystemItems.Count < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubSystemItems", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("subSystemItems");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSystemList"/> class with given SubSystemItem.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="subSystemItem">SubSystemItem to add in the SubSystemList.</param>
        public SubSystemList(ResourceManager resourceManager, ISubSystemItem subSystemItem)
            : base(resourceManager)
        {
            // The list is created before the null check so the readonly field is set on every
            // path; a null item still throws.
            this.subSystemItems = new List<ISubSystemItem>(1);
            if (subSystemItem == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubSystemItem", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("subSystemItem");
            }

            this.subSystemItems.Add(subSystemItem);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSystemList"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="schemaVersion">The schema version.</param>
        /// <param name="xmlReader">The XML reader.</param>
        public SubSystemList(ResourceManager resourceManager, string schemaVersion, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.subSystemItems = new List<ISubSystemItem>(3);
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                // Each SubsystemItem element is handed to the item constructor, which closes its
                // own subtree and leaves the reader at the item's end, so nested elements are not
                // seen again by this loop.
                if (subTreeReader.NodeType == XmlNodeType.Element && subTreeReader.LocalName == "SubsystemItem")
                {
                    this.subSystemItems.Add(new SubSystemItem(this.resourceManager, schemaVersion, subTreeReader));
                }
            }

            subTreeReader.Close();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSystemList"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="schemaVersion">The schema version.</param>
        /// <param name="subSystemItem">The sub system item.</param>
        /// <param name="xmlReader">The XML reader.</param>
        public SubSystemList(ResourceManager resourceManager, string schemaVersion, ISubSystemItem subSystemItem, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // This overload keeps the given item and fills its device list from the reader, in
            // place of building new items from XML. The cast throws InvalidCastException for
            // ISubSystemItem implementations other than SubSystemItem.
            if (subSystemItem == null)
            {
                throw new ArgumentNullException("subSystemItem");
            }

            this.subSystemItems = new List<ISubSystemItem>(1);
            this.subSystemItems.Add(subSystemItem);
            ((SubSystemItem)subSystemItem).ReadInstanceFromXml(schemaVersion, xmlReader);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSystemList"/> class with given SubSystemList.
        /// </summary>
        /// <param name="subSystemList">SubSystemList to copy with.</param>
        public SubSystemList(SubSystemList subSystemList)
            : base(subSystemList)
        {
            IList<ISubSystemItem> currentSubSystemItems = subSystemList.SubSystemItems;
            if (currentSubSystemItems == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.CurrentSubSystemItems", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("currentSubSystemItems");
            }

            // Every item is cloned, so the copy shares no item objects with the source list.
            this.subSystemItems = new List<ISubSystemItem>(currentSubSystemItems.Count);
            foreach (ISubSystemItem currentSubSystemItem in currentSubSystemItems)
            {
                this.subSystemItems.Add(currentSubSystemItem.Clone() as ISubSystemItem);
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
            return new SubSystemList(this);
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

            xmlWriter.WriteStartElement("SubsystemList");
            foreach (ISubSystemItem currentSubSystemItem in this.subSystemItems)
            {
                currentSubSystemItem.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        #endregion
    }
}
