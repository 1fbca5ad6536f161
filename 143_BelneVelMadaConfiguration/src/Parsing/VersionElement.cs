namespace BelneVel.MadaConfiguration.Parsing
{
    using System.Xml.Linq;

    using CoreUtil.ExtensionMethods;

    /// <summary>
    /// Represents the version element.
    /// </summary>
    public class VersionElement
    {
        /// <summary>
        /// The XML version element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// The info element.
        /// </summary>
        private InfoElement info;

        /// <summary>
        /// The schema element.
        /// </summary>
        private Schema schema;

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionElement"/> class.
        /// </summary>
        /// <param name="element">The version element.</param>
        public VersionElement(XElement element)
        {
            // Null is accepted, and Label or ToXElement then operate on or return null.
            this.element = element;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionElement"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="infoVersion">Version of the information.</param>
        /// <param name="schemaVersion">Version of the schema.</param>
        public VersionElement(string label, string infoVersion, string schemaVersion)
        {
            // The new element gets a Label attribute and Info and Schema children, each carrying a
            // "Version" attribute.
            this.element = new XElement("Version");
            this.element.Add(
                new XAttribute("Label", label),
                new XElement("Info", new XAttribute("Version", infoVersion)),
                new XElement("Schema", new XAttribute("Version", schemaVersion)));
        }

        /// <summary>
        /// Gets the info.
        /// </summary>
        public InfoElement Info
        {
            get
            {
                // The result stays null when no Info child exists, and it is looked up again on
                // every access until one appears.
                if (this.info == null)
                {
                    var infoElement = this.element.Element("Info");
                    if (infoElement != null)
                    {
                        this.info = new InfoElement(infoElement);
                    }
                }

                return this.info;
            }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        public string Label
        {
            get
            {
                return this.element.GetAttributeValue("Label");
            }

            set
            {
                // Setting the label to null removes the attribute under LINQ to XML rules.
                this.element.SetAttributeValue("Label", value);
            }
        }

        /// <summary>
        /// Gets the schema.
        /// </summary>
        public Schema Schema
        {
            get
            {
                if (this.schema == null)
                {
                    var schemaElement = this.element.Element("Schema");
                    if (schemaElement != null)
                    {
                        this.schema = new Schema(schemaElement);
                    }
                }

                return this.schema;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.Xml.Linq.XElement" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.Xml.Linq.XElement" /> that represents this instance.</returns>
        public XElement ToXElement()
        {
            // The live element is returned, not a copy, so adding it to another parent while it
            // already has one makes LINQ to XML clone it.
            return this.element;
        }
    }
}
