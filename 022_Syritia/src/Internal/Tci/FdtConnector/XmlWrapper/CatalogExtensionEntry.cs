namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    #region Using Directives

    using System;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;

    #endregion

    /// <summary>
    /// One entry of the TCI catalog extension: a TCI device type id served by the DTM with the given hash key.
    /// </summary>
    public class CatalogExtensionEntry : AbstractBaseElement
    {
        #region Instance Variables

        private readonly string deviceTypeId;

        private readonly string dtmProxyHashKey;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the TCI device type id.
        /// </summary>
        public string DeviceTypeId
        {
            get { return this.deviceTypeId; }
        }

        /// <summary>
        /// Gets the hash key of the DTM in the catalog.
        /// </summary>
        public string DtmProxyHashKey
        {
            get { return this.dtmProxyHashKey; }
        }

        #endregion

        #region Construction and Destruction

        public CatalogExtensionEntry(ResourceManager resourceManager, string deviceTypeId, string dtmProxyHashKey)
            : base(resourceManager)
        {
            this.deviceTypeId = deviceTypeId;
            if (string.IsNullOrEmpty(this.deviceTypeId))
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DeviceTypeId", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("deviceTypeId");
            }

            this.dtmProxyHashKey = dtmProxyHashKey;
            if (string.IsNullOrEmpty(this.dtmProxyHashKey))
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmProxyHashKey", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmProxyHashKey");
            }
        }

        /// <summary>
        /// Reads the DeviceTypeId and DtmProxyHashKey attributes of the element the reader stands on.
        /// </summary>
        public CatalogExtensionEntry(ResourceManager resourceManager, XmlReader xmlReader)
            : this(resourceManager, xmlReader.GetAttribute("DeviceTypeId"), xmlReader.GetAttribute("DtmProxyHashKey"))
        {
        }

        public CatalogExtensionEntry(CatalogExtensionEntry catalogExtensionEntry)
            : base(catalogExtensionEntry)
        {
            this.deviceTypeId = GetClonedString(catalogExtensionEntry.DeviceTypeId);
            this.dtmProxyHashKey = GetClonedString(catalogExtensionEntry.DtmProxyHashKey);
        }

        #endregion

        #region Methods

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("CatalogExtensionEntry");
            xmlWriter.WriteAttributeString("DeviceTypeId", this.deviceTypeId);
            xmlWriter.WriteAttributeString("DtmProxyHashKey", this.dtmProxyHashKey);
            xmlWriter.WriteEndElement();
        }

        public override object Clone()
        {
            return new CatalogExtensionEntry(this);
        }

        #endregion
    }
}
