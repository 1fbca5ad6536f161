/*
 * Models a named optional feature that must carry a non-empty Name, given directly or read from
 * the current element's Name attribute. It is written back as an OptionalFeature element with that
 * single attribute, and Clone copies it through the copy constructor.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper {
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector;
    using Syritia.Tci.FdtConnector.XmlWrapper;
    using System;
    using System.Resources;
    using System.Xml;

    public class OptionalFeature : AbstractBaseElement, IOptionalFeature, IAbstractBaseElement, ICloneable {
        private string name;
        #region Properties
        public string Name {
            get { return this.name; }
            set { this.name = value; }
        }
        #endregion Properties

        #region Constructors
        public OptionalFeature(ResourceManager resourceManager, string name) : base(resourceManager) {
            this.name = name;

            // A null or empty name throws ArgumentNullException, with no log entry.
            if (null == this.name || 0 == this.name.Length) {
                throw new ArgumentNullException("name");
            }
        }

        public OptionalFeature(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader) {
            // GetAttribute reads from the element the reader is on without moving it.
            this.name = xmlReader.GetAttribute(@"Name");
            if (null == this.name || 0 == this.name.Length) {
                throw new ArgumentNullException("name");
            }
        }

        public OptionalFeature(OptionalFeature optionalFeature) : base(optionalFeature) {
            // The copy goes through the Name setter, which does no checking, so the source's name
            // is taken as it is.
            Name = GetClonedString(optionalFeature.Name);
        }
        #endregion Constructors

        #region Methods

        public override object Clone() {
            return new OptionalFeature(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter) {
            if (null == xmlWriter) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // Writes a childless OptionalFeature element carrying only the name.
            xmlWriter.WriteStartElement(@"OptionalFeature");
            xmlWriter.WriteAttributeString("Name", name);
            xmlWriter.WriteEndElement();
        }
        #endregion Methods
    }
}
