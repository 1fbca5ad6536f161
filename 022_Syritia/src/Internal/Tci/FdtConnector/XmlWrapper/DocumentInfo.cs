/*
 * Models the DocumentInfo element of a TCI file, which carries a single required Version
 * attribute. The object is built from a value, from a reader standing on the element, or as a copy
 * for Clone. It writes itself back as a DocumentInfo element with that attribute only, which is
 * what the reader constructor reads.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    using System;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector.XmlWrapper;

    /// <summary>
    /// The DocumentInfo element of a TCI file with the version of its schema.
    /// </summary>
    public class DocumentInfo : AbstractBaseElement, IDocumentInfo
    {
        private readonly string version;

        public string Version
        {
            get { return this.version; }
        }

        public DocumentInfo(ResourceManager resourceManager, string version)
            : base(resourceManager)
        {
            this.version = version;
            // A null or empty version is logged and then rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(this.version))
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Version", TraceEventType.Error);
                throw new ArgumentNullException("version");
            }
        }

        /// <summary>
        /// Reads the Version attribute of the DocumentInfo element the reader stands on.
        /// </summary>
        public DocumentInfo(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.version = xmlReader.GetAttribute("Version");
            // A missing or empty Version attribute throws without writing a log entry. Any other
            // text, such as "1.1", is accepted as is, with no format check.
            if (string.IsNullOrEmpty(this.version))
            {
                throw new ArgumentNullException("version");
            }
        }

        public DocumentInfo(DocumentInfo documentInfo)
            : base(documentInfo)
        {
            this.version = GetClonedString(documentInfo.Version);
        }

        public override object Clone()
        {
            return new DocumentInfo(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("DocumentInfo");
            // The version is written unchanged under the same attribute name the reader
            // constructor reads.
            xmlWriter.WriteAttributeString("Version", this.version);
            xmlWriter.WriteEndElement();
        }
    }
}
