using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Global</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "GlobalType"</b>
    /// </remarks>
    public class GlobalElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// "Filter" here is a double attribute, unlike the Filter child element under Tension.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> _filter;
        private readonly XAttributeTypedValueReference<double> _fadeTime;
        private readonly XAttributeTypedValueReference<bool> _useStaticCorrection;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="GlobalElement"/>.
        /// </summary>
        public GlobalElement() : this(EkoDataDocument.DefaultNamespace + "Global") { }

        /// <summary>
        /// Initializes a new instance of <see cref="GlobalElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public GlobalElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="GlobalElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public GlobalElement(XElement element) : base(element)
        {
            _filter = new XAttributeTypedValueReference<double>(
                Element,
                "Filter"
            );

            _fadeTime = new XAttributeTypedValueReference<double>(
                Element,
                "FadeTime"
            );

            // Typed as bool, unlike its double siblings; null means the attribute is absent.
            _useStaticCorrection = new XAttributeTypedValueReference<bool>(
                Element,
                "UseStaticCorrection"
            );
        }

        #endregion

        #region Properties

        /// <summary>
        /// An absent Filter or FadeTime reads as null, not 0.
        /// </summary>
        public double? Filter
        {
            get => _filter.Value;
            set => _filter.Value = value;
        }

        public double? FadeTime
        {
            get => _fadeTime.Value;
            set => _fadeTime.Value = value;
        }

        public bool? UseStaticCorrection
        {
            get => _useStaticCorrection.Value;
            set => _useStaticCorrection.Value = value;
        }

        #endregion
    }
}
