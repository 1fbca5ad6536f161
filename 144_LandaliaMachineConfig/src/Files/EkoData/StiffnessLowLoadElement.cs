using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>StiffnessLowLoad</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "StiffnessLowLoadType"</b>
    /// </remarks>
    public class StiffnessLowLoadElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// Max and Min are separate optional attributes; nothing here checks that Min is below Max.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> _max;
        private readonly XAttributeTypedValueReference<double> _min;
        /// <summary>
        /// The required child order is PolynomialCoefficients, then Table.
        /// </summary>
        private readonly XElementReference<PolynomialCoefficientsElement> _polynomialCoefficients;
        private readonly XElementReference<TableElement> _table;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="StiffnessLowLoadElement"/>.
        /// </summary>
        public StiffnessLowLoadElement() : this(EkoDataDocument.DefaultNamespace + "StiffnessLowLoad") { }

        /// <summary>
        /// Initializes a new instance of <see cref="StiffnessLowLoadElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public StiffnessLowLoadElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="StiffnessLowLoadElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public StiffnessLowLoadElement(XElement element) : base(element)
        {
            _max = new XAttributeTypedValueReference<double>(
                Element,
                "Max"
            );

            _min = new XAttributeTypedValueReference<double>(
                Element,
                "Min"
            );

            XName polynomialCoefficientsElementName = Namespace + "PolynomialCoefficients";

            // AddFirst keeps PolynomialCoefficients ahead of Table, whatever the creation order.
            _polynomialCoefficients = new XElementReference<PolynomialCoefficientsElement>(
                Element,
                polynomialCoefficientsElementName,
                x => new PolynomialCoefficientsElement(x),
                ( p, e ) => p.AddFirst( e )
            );

            XName tableElementName = Namespace + "Table";

            // Table is inserted after an existing PolynomialCoefficients.
            _table = new XElementReference<TableElement>(
                Element,
                tableElementName,
                x => new TableElement(x),
                ( p, e ) => p.AddAfter( e, polynomialCoefficientsElementName )
            );
        }

        #endregion

        #region Properties

        public double? Max
        {
            get => _max.Value;
            set => _max.Value = value;
        }

        public double? Min
        {
            get => _min.Value;
            set => _min.Value = value;
        }

        /// <summary>
        /// PolynomialCoefficients and Table can both be present at once; this class does not make
        /// them exclusive.
        /// </summary>
        public PolynomialCoefficientsElement PolynomialCoefficients
        {
            get => _polynomialCoefficients.Value;
            set => _polynomialCoefficients.Value = value;
        }

        public TableElement Table
        {
            get => _table.Value;
            set => _table.Value = value;
        }

        #endregion

        #region Subelement creators

        /// <summary>
        /// Creates the child element <c>PolynomialCoefficients</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public PolynomialCoefficientsElement CreatePolynomialCoefficients()
        {
            return _polynomialCoefficients.Create();
        }
        /// <summary>
        /// Creates the child element <c>Table</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public TableElement CreateTable()
        {
            return _table.Create();
        }

        #endregion
    }
}
