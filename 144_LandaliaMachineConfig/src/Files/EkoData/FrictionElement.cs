using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Friction</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "FrictionType"</b>
    /// </remarks>
    public class FrictionElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// The field is named _staticValue but maps to the attribute "Static"; the property keeps
        /// the name Static.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> _staticValue;
        private readonly XAttributeTypedValueReference<double> _viscous;
        private readonly XAttributeTypedValueReference<double> _steepness;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="FrictionElement"/>.
        /// </summary>
        public FrictionElement() : this(EkoDataDocument.DefaultNamespace + "Friction") { }

        /// <summary>
        /// Initializes a new instance of <see cref="FrictionElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public FrictionElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="FrictionElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public FrictionElement(XElement element) : base(element)
        {
            // Three independent optional attributes; no value here depends on another, so they may
            // be set in any order.
            _staticValue = new XAttributeTypedValueReference<double>(
                Element,
                "Static"
            );

            _viscous = new XAttributeTypedValueReference<double>(
                Element,
                "Viscous"
            );

            _steepness = new XAttributeTypedValueReference<double>(
                Element,
                "Steepness"
            );
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null means no Static attribute is present. This element is used both as Gear/Friction
        /// and as Motor/Friction.
        /// </summary>
        public double? Static
        {
            get => _staticValue.Value;
            set => _staticValue.Value = value;
        }

        public double? Viscous
        {
            get => _viscous.Value;
            set => _viscous.Value = value;
        }

        public double? Steepness
        {
            get => _steepness.Value;
            set => _steepness.Value = value;
        }

        #endregion
    }
}
