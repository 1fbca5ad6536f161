using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Filter</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "FilterType"</b>
    /// </remarks>
    public class FilterElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// Attribute names here carry no namespace, unlike the element itself, and must match the
        /// file's spelling and case exactly.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> _cutoffFrequency;
        private readonly XAttributeTypedValueReference<double> _damping;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="FilterElement"/>.
        /// </summary>
        public FilterElement() : this(EkoDataDocument.DefaultNamespace + "Filter") { }

        /// <summary>
        /// Initializes a new instance of <see cref="FilterElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public FilterElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="FilterElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public FilterElement(XElement element) : base(element)
        {
            // This FilterElement is the Filter child of Tension, not the double Filter attribute
            // on Global.
            _cutoffFrequency = new XAttributeTypedValueReference<double>(
                Element,
                "CutoffFrequency"
            );

            _damping = new XAttributeTypedValueReference<double>(
                Element,
                "Damping"
            );
        }

        #endregion

        #region Properties

        /// <summary>
        /// Nullable so an absent optional attribute reads as null instead of 0.
        /// </summary>
        public double? CutoffFrequency
        {
            get => _cutoffFrequency.Value;
            set => _cutoffFrequency.Value = value;
        }

        public double? Damping
        {
            get => _damping.Value;
            set => _damping.Value = value;
        }

        #endregion
    }
}
