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
    /// Class that holds information about TciFdtMapper. 
    /// </summary>
    public class TciFdtMapper : AbstractBaseElement
    {
        #region Instance Variables

        /// <summary>
        /// List of supported elements.
        /// </summary>
        private readonly IList<SupportedElement> supportedElements;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the supported elements.
        /// </summary>
        public IList<SupportedElement> SupportedElements
        {
            get { return this.supportedElements; }
        }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="TciFdtMapper"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="supportedElements">List of supported elements.</param>
        public TciFdtMapper(ResourceManager resourceManager, IList<SupportedElement> supportedElements)
            : base(resourceManager)
        {
            // An empty list is accepted; the list object is kept, not copied.
            this.supportedElements = supportedElements;
            if (this.supportedElements == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SupportedElement", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("supportedElement");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TciFdtMapper"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="xmlReader">The XML reader of the communication with type of server connector.</param>
        public TciFdtMapper(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.supportedElements = new List<SupportedElement>(3);
            // The reader is read to the end of the input, not of a subtree, so every
            // SupportedElement after the current position is collected.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "SupportedElement")
                {
                    this.supportedElements.Add(new SupportedElement(this.resourceManager, xmlReader));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TciFdtMapper"/> class with given TciFdtMapper.
        /// </summary>
        /// <param name="tciFdtMapper">TciFdtMapper to copy with.</param>
        public TciFdtMapper(TciFdtMapper tciFdtMapper)
            : base(tciFdtMapper)
        {
            this.supportedElements = new List<SupportedElement>(tciFdtMapper.SupportedElements.Count);
            foreach (SupportedElement supportedElement in tciFdtMapper.SupportedElements)
            {
                // The copy constructor is used directly instead of Clone; either way each element
                // is copied deeply.
                this.supportedElements.Add(new SupportedElement(supportedElement));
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
            xmlWriter.WriteStartElement("TciFdtMapper");
            foreach (SupportedElement supportedElement in this.supportedElements)
            {
                supportedElement.WriteInstanceToXml(xmlWriter);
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
            return new TciFdtMapper(this);
        }

        #endregion
    }
}
