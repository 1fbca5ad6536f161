using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Info</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "InfoType"</b>
    /// </remarks>
    public class InfoElement : XElementBase
    {
        #region Fields

        private readonly XAttributeValueReference _version;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="InfoElement"/>.
        /// </summary>
        public InfoElement() : this(EkoDataDocument.DefaultNamespace + "Info") { }

        /// <summary>
        /// Initializes a new instance of <see cref="InfoElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public InfoElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="InfoElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public InfoElement(XElement element) : base(element)
        {
            _version = new XAttributeValueReference(
                Element,
                "Version"
            );
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the attribute text as stored, with no parsing or validation in this class.
        /// </summary>
        public string Version
        {
            get => _version.Value;
            set => _version.Value = value;
        }

        #endregion
    }
}
