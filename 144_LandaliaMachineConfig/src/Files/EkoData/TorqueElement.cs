using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Torque</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "TorqueType"</b>
    /// </remarks>
    public class TorqueElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// Both are optional doubles; no relation between the two values is enforced here.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> _tensionMaximum;
        private readonly XAttributeTypedValueReference<double> _threshold;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="TorqueElement"/>.
        /// </summary>
        public TorqueElement() : this(EkoDataDocument.DefaultNamespace + "Torque") { }

        /// <summary>
        /// Initializes a new instance of <see cref="TorqueElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public TorqueElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="TorqueElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public TorqueElement(XElement element) : base(element)
        {
            // Attribute names are unqualified and case-exact: "TensionMaximum" and "Threshold".
            _tensionMaximum = new XAttributeTypedValueReference<double>(
                Element,
                "TensionMaximum"
            );

            _threshold = new XAttributeTypedValueReference<double>(
                Element,
                "Threshold"
            );
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null means the attribute is absent, not zero.
        /// </summary>
        public double? TensionMaximum
        {
            get => _tensionMaximum.Value;
            set => _tensionMaximum.Value = value;
        }

        public double? Threshold
        {
            get => _threshold.Value;
            set => _threshold.Value = value;
        }

        #endregion
    }
}
