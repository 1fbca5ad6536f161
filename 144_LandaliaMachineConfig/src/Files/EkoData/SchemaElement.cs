using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Schema</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "SchemaType"</b>
    /// </remarks>
    public class SchemaElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// Typed as int, unlike the string Version on Info; the two Version attributes are not
        /// interchangeable.
        /// </summary>
        private readonly XAttributeTypedValueReference<int> _version;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="SchemaElement"/>.
        /// </summary>
        public SchemaElement() : this(EkoDataDocument.DefaultNamespace + "Schema") { }

        /// <summary>
        /// Initializes a new instance of <see cref="SchemaElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public SchemaElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="SchemaElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public SchemaElement(XElement element) : base(element)
        {
            _version = new XAttributeTypedValueReference<int>(
                Element,
                "Version"
            );
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null means the Version attribute is absent.
        /// </summary>
        public int? Version
        {
            get => _version.Value;
            set => _version.Value = value;
        }

        #endregion
    }
}
