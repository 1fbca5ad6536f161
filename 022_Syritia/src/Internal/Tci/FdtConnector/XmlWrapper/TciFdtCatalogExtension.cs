namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;

    #endregion

    /// <summary>
    /// Class that holds information about TciFdtCatalogExtension. 
    /// </summary>
    public class TciFdtCatalogExtension : AbstractBaseElement
    {
        #region Instance Variables

        /// <summary>
        /// List of CatalogExtensionEntry nodes.
        /// </summary>
        private readonly IList<CatalogExtensionEntry> catalogExtensionEntries;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of CatalogExtensionEntries.
        /// </summary>
        public IList<CatalogExtensionEntry> CatalogExtensionEntries
        {
            get { return this.catalogExtensionEntries; }
        }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="TciFdtCatalogExtension"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        public TciFdtCatalogExtension(ResourceManager resourceManager) : base(resourceManager)
        {
            this.catalogExtensionEntries = new List<CatalogExtensionEntry>(5);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TciFdtCatalogExtension"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="catalogExtensionEntries">List of catalog extension entries.</param>
        public TciFdtCatalogExtension(ResourceManager resourceManager, IList<CatalogExtensionEntry> catalogExtensionEntries) : base(resourceManager)
        {
            // The given list is kept, not copied; it may be empty but not null.
            this.catalogExtensionEntries = catalogExtensionEntries;
            if (this.catalogExtensionEntries == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.CatalogExtensionEntries", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("catalogExtensionEntries");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TciFdtCatalogExtension"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="catalogExtensionEntry">The catalog extension entry.</param>
        public TciFdtCatalogExtension(ResourceManager resourceManager, CatalogExtensionEntry catalogExtensionEntry)
            : base(resourceManager)
        {
            // The list is created before the null check so the readonly field is set on every
            // path.
            this.catalogExtensionEntries = new List<CatalogExtensionEntry>(1);
            if (catalogExtensionEntry == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.CatalogExtensionEntry", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("catalogExtensionEntry");
            }

            this.catalogExtensionEntries.Add(catalogExtensionEntry);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TciFdtCatalogExtension"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="xmlReader">The XML reader of the communication with type of server connector.</param>
        public TciFdtCatalogExtension(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.catalogExtensionEntries = new List<CatalogExtensionEntry>(5);
            // This check runs after the base constructor has already been given the reader.
            if (xmlReader == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlReader", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlReader");
            }

            // The reader is read to the end of this element, so only the CatalogExtensionEntry
            // nodes inside this element are collected.
            xmlReader.MoveToElement();
            int startDepth = xmlReader.Depth;
            bool isEmptyElement = xmlReader.NodeType == XmlNodeType.Element && xmlReader.IsEmptyElement;
            while (!isEmptyElement && xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Depth == startDepth)
                {
                    break;
                }

                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "CatalogExtensionEntry")
                {
                    this.catalogExtensionEntries.Add(new CatalogExtensionEntry(this.resourceManager, xmlReader));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TciFdtCatalogExtension"/> class with given TciFdtCatalogExtension.
        /// </summary>
        /// <param name="tciFdtCatalogExtension">TciFdtCatalogExtension to copy with.</param>
        public TciFdtCatalogExtension(TciFdtCatalogExtension tciFdtCatalogExtension)
            : base(tciFdtCatalogExtension)
        {
            // Entries are cloned one by one, so the copy and the source do not share entries.
            this.catalogExtensionEntries = new List<CatalogExtensionEntry>(tciFdtCatalogExtension.CatalogExtensionEntries.Count);
            foreach (CatalogExtensionEntry catalogExtensionEntry in tciFdtCatalogExtension.catalogExtensionEntries)
            {
                this.catalogExtensionEntries.Add(catalogExtensionEntry.Clone() as CatalogExtensionEntry);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the instance to XML.
        /// </summary>
        /// <param name="xmlWriter">XML writer object.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("TciFdtCatalogExtension");
            foreach (CatalogExtensionEntry catalogExtensionEntry in this.catalogExtensionEntries)
            {
                catalogExtensionEntry.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>
        /// Cloned object.
        /// </returns>
        public override object Clone()
        {
            return new TciFdtCatalogExtension(this);
        }

        #endregion
    }
}
