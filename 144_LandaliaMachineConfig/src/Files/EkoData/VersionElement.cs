using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Version</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "VersionType"</b>
    /// </remarks>
    public class VersionElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// Label is untyped text. The Info and Schema children must appear in the order Info,
        /// Schema.
        /// </summary>
        private readonly XAttributeValueReference _label;
        private readonly XElementReference<InfoElement> _info;
        private readonly XElementReference<SchemaElement> _schema;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="VersionElement"/>.
        /// </summary>
        public VersionElement() : this(EkoDataDocument.DefaultNamespace + "Version") { }

        /// <summary>
        /// Initializes a new instance of <see cref="VersionElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public VersionElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="VersionElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public VersionElement(XElement element) : base(element)
        {
            _label = new XAttributeValueReference(
                Element,
                "Label"
            );

            // This Version element holds an Info whose Version attribute is a string and a Schema
            // whose Version attribute is an int.
            XName infoElementName = Namespace + "Info";

            // AddFirst keeps Info first even when Schema was created earlier.
            _info = new XElementReference<InfoElement>(
                Element,
                infoElementName,
                x => new InfoElement(x),
                ( p, e ) => p.AddFirst( e )
            );

            XName schemaElementName = Namespace + "Schema";

            // Schema is inserted after an existing Info.
            _schema = new XElementReference<SchemaElement>(
                Element,
                schemaElementName,
                x => new SchemaElement(x),
                ( p, e ) => p.AddAfter( e, infoElementName )
            );
        }

        #endregion

        #region Properties

        public string Label
        {
            get => _label.Value;
            set => _label.Value = value;
        }

        public InfoElement Info
        {
            get => _info.Value;
            set => _info.Value = value;
        }

        public SchemaElement Schema
        {
            get => _schema.Value;
            set => _schema.Value = value;
        }

        #endregion

        #region Subelement creators

        /// <summary>
        /// Creates the child element <c>Info</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public InfoElement CreateInfo()
        {
            return _info.Create();
        }
        /// <summary>
        /// Creates the child element <c>Schema</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public SchemaElement CreateSchema()
        {
            return _schema.Create();
        }

        #endregion
    }
}
