using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Adaption</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "AdaptionType"</b>
    /// </remarks>
    public class SpringAdaptionElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// The class is named SpringAdaptionElement, but its XML element is "Adaption", a child of
        /// Spring.
        /// </summary>
        private readonly XAttributeTypedValueReference<SpringAdaptionType> _type;
        private readonly XAttributeTypedValueReference<double> _factorHighLoad;
        private readonly XAttributeTypedValueReference<int> _inertiaCalculation;
        private readonly XElementReference<StiffnessLowLoadElement> _stiffnessLowLoad;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="SpringAdaptionElement"/>.
        /// </summary>
        public SpringAdaptionElement() : this(EkoDataDocument.DefaultNamespace + "Adaption") { }

        /// <summary>
        /// Initializes a new instance of <see cref="SpringAdaptionElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public SpringAdaptionElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="SpringAdaptionElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public SpringAdaptionElement(XElement element) : base(element)
        {
            // Type is parsed into the SpringAdaptionType enum; InertiaCalculation below is an int,
            // not a bool.
            _type = new XAttributeTypedValueReference<SpringAdaptionType>(
                Element,
                "Type"
            );

            _factorHighLoad = new XAttributeTypedValueReference<double>(
                Element,
                "FactorHighLoad"
            );

            _inertiaCalculation = new XAttributeTypedValueReference<int>(
                Element,
                "InertiaCalculation"
            );

            // StiffnessLowLoad is a child element here, while Spring has a double attribute with
            // the same name. The two hold separate values.
            XName stiffnessLowLoadElementName = Namespace + "StiffnessLowLoad";

            // StiffnessLowLoad is the only child this wrapper manages, so AddFirst puts it ahead
            // of any other content.
            _stiffnessLowLoad = new XElementReference<StiffnessLowLoadElement>(
                Element,
                stiffnessLowLoadElementName,
                x => new StiffnessLowLoadElement(x),
                ( p, e ) => p.AddFirst( e )
            );
        }

        #endregion

        #region Properties

        public SpringAdaptionType? Type
        {
            get => _type.Value;
            set => _type.Value = value;
        }

        public double? FactorHighLoad
        {
            get => _factorHighLoad.Value;
            set => _factorHighLoad.Value = value;
        }

        /// <summary>
        /// An integer, not a bool; values are passed through here without range checks.
        /// </summary>
        public int? InertiaCalculation
        {
            get => _inertiaCalculation.Value;
            set => _inertiaCalculation.Value = value;
        }

        public StiffnessLowLoadElement StiffnessLowLoad
        {
            get => _stiffnessLowLoad.Value;
            set => _stiffnessLowLoad.Value = value;
        }

        #endregion

        #region Subelement creators

        /// <summary>
        /// Creates the child element <c>StiffnessLowLoad</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public StiffnessLowLoadElement CreateStiffnessLowLoad()
        {
            return _stiffnessLowLoad.Create();
        }

        #endregion
    }
}
