using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Table</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "TableType"</b>
    /// </remarks>
    public class TableElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// Path is kept as plain text; nothing here resolves it or checks it against the file
        /// system.
        /// </summary>
        private readonly XAttributeValueReference _path;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="TableElement"/>.
        /// </summary>
        public TableElement() : this(EkoDataDocument.DefaultNamespace + "Table") { }

        /// <summary>
        /// Initializes a new instance of <see cref="TableElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public TableElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="TableElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public TableElement(XElement element) : base(element)
        {
            _path = new XAttributeValueReference(
                Element,
                "Path"
            );
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the attribute text unchanged, with no normalisation of the path.
        /// </summary>
        public string Path
        {
            get => _path.Value;
            set => _path.Value = value;
        }

        #endregion
    }
}
