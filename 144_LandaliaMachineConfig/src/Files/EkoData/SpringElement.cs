using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Spring</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "SpringType"</b>
    /// </remarks>
    public class SpringElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// Four optional double attributes plus one optional Adaption child.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> _offsetHighLoad;
        private readonly XAttributeTypedValueReference<double> _stiffnessHighLoad;
        private readonly XAttributeTypedValueReference<double> _stiffnessLowLoad;
        private readonly XAttributeTypedValueReference<double> _widthSpline;
        private readonly XElementReference<SpringAdaptionElement> _adaption;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="SpringElement"/>.
        /// </summary>
        public SpringElement() : this(EkoDataDocument.DefaultNamespace + "Spring") { }

        /// <summary>
        /// Initializes a new instance of <see cref="SpringElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public SpringElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="SpringElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public SpringElement(XElement element) : base(element)
        {
            _offsetHighLoad = new XAttributeTypedValueReference<double>(
                Element,
                "OffsetHighLoad"
            );

            _stiffnessHighLoad = new XAttributeTypedValueReference<double>(
                Element,
                "StiffnessHighLoad"
            );

            // This StiffnessLowLoad attribute is separate from the Adaption/StiffnessLowLoad
            // element; setting one does not change the other.
            _stiffnessLowLoad = new XAttributeTypedValueReference<double>(
                Element,
                "StiffnessLowLoad"
            );

            _widthSpline = new XAttributeTypedValueReference<double>(
                Element,
                "WidthSpline"
            );

            // The child name is "Adaption" in this element's Namespace, although the wrapper type
            // is SpringAdaptionElement.
            XName adaptionElementName = Namespace + "Adaption";

            // Adaption is the only child handled here, so AddFirst places it at the front.
            _adaption = new XElementReference<SpringAdaptionElement>(
                Element,
                adaptionElementName,
                x => new SpringAdaptionElement(x),
                ( p, e ) => p.AddFirst( e )
            );
        }

        #endregion

        #region Properties

        public double? OffsetHighLoad
        {
            get => _offsetHighLoad.Value;
            set => _offsetHighLoad.Value = value;
        }

        public double? StiffnessHighLoad
        {
            get => _stiffnessHighLoad.Value;
            set => _stiffnessHighLoad.Value = value;
        }

        public double? StiffnessLowLoad
        {
            get => _stiffnessLowLoad.Value;
            set => _stiffnessLowLoad.Value = value;
        }

        public double? WidthSpline
        {
            get => _widthSpline.Value;
            set => _widthSpline.Value = value;
        }

        /// <summary>
        /// This getter reads an existing Adaption child; CreateAdaption adds one.
        /// </summary>
        public SpringAdaptionElement Adaption
        {
            get => _adaption.Value;
            set => _adaption.Value = value;
        }

        #endregion

        #region Subelement creators

        /// <summary>
        /// Creates the child element <c>Adaption</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public SpringAdaptionElement CreateAdaption()
        {
            return _adaption.Create();
        }

        #endregion
    }
}
