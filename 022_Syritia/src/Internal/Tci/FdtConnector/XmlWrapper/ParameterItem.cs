/*
 * Models a name and value pair written as a ParameterItem element with Name and Value attributes.
 * Both parts must be non-empty, whether they come from arguments or from the current element's
 * attributes. The copy constructor and Clone duplicate them, and WriteInstanceToXml writes them
 * back.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper {
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector;
    using Syritia.Tci.FdtConnector.XmlWrapper;
    using System;
    using System.Resources;
    using System.Xml;

    public class ParameterItem : AbstractBaseElement, IParameterItem, IAbstractBaseElement, ICloneable {
        private string name;
        private string value;
        #region Properties

        public string Name {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Value {
            get { return this.value; }
            set { this.value = value; }
        }
        #endregion Properties

        #region Constructors
        public ParameterItem(ResourceManager resourceManager, string name, string value) : base(resourceManager) {
            this.name = name;
            // Name is checked before value, so when both are missing the exception names only the
            // name; neither check writes a log entry.
            if (null == this.name || 0 == this.name.Length) {
                throw new ArgumentNullException("name");
            }

            this.value = value;
            if (null == this.value || 0 == this.value.Length) {
                throw new ArgumentNullException("value");
            }
        }

        public ParameterItem(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader) {
            // Both attributes are read from the element the reader is on, without moving it, so
            // the caller's loop keeps its position.
            this.name = xmlReader.GetAttribute("Name");
            if (null == this.name || 0 == this.name.Length) {
                throw new ArgumentNullException("name");
            }

            this.value = xmlReader.GetAttribute("Value");
            if (null == this.value || 0 == this.value.Length) {
                throw new ArgumentNullException("value");
            }
        }

        public ParameterItem(ParameterItem parameterItem) : base(parameterItem) {
            // Copies skip the emptiness checks and take both parts through GetClonedString.
            name = GetClonedString(parameterItem.Name);
            value = GetClonedString(parameterItem.Value);
        }
        #endregion Constructors

        #region Methods

        public override object Clone() {
            return new ParameterItem(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter) {
            if (null == xmlWriter) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // Writes a childless element with both attributes, name first.
            xmlWriter.WriteStartElement("ParameterItem");
            xmlWriter.WriteAttributeString("Name", name);
            xmlWriter.WriteAttributeString("Value", value);
            xmlWriter.WriteEndElement();
        }
        #endregion Methods
    }
}
