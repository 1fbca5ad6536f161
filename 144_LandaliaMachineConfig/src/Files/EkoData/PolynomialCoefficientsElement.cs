/*
 * Wraps one PolynomialCoefficients XML element and exposes its sixteen attributes, p11 through
 * p44, as nullable double properties. Each attribute gets its own XAttributeTypedValueReference,
 * built once in the element-taking constructor on the Element from XElementBase. Each property
 * only forwards get and set to that reference, so the class keeps no values of its own. The
 * parameterless constructor names the element in EkoDataDocument.DefaultNamespace, and the XName
 * constructor wraps a fresh, unparented XElement. StiffnessLowLoadElement reaches this type
 * through an XElementReference, which adds a newly created element as its first child.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>PolynomialCoefficients</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "PolynomialCoefficientsType"</b>
    /// </remarks>
    public class PolynomialCoefficientsElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// These are readonly and assigned only in the element-taking constructor, so each
        /// reference stays bound to the same underlying element for the life of this instance. The
        /// two digits in each name each run from 1 to 4, which gives sixteen fields.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> _p11;
        private readonly XAttributeTypedValueReference<double> _p12;
        private readonly XAttributeTypedValueReference<double> _p13;
        private readonly XAttributeTypedValueReference<double> _p14;
        private readonly XAttributeTypedValueReference<double> _p21;
        private readonly XAttributeTypedValueReference<double> _p22;
        private readonly XAttributeTypedValueReference<double> _p23;
        private readonly XAttributeTypedValueReference<double> _p24;
        private readonly XAttributeTypedValueReference<double> _p31;
        private readonly XAttributeTypedValueReference<double> _p32;
        private readonly XAttributeTypedValueReference<double> _p33;
        private readonly XAttributeTypedValueReference<double> _p34;
        private readonly XAttributeTypedValueReference<double> _p41;
        private readonly XAttributeTypedValueReference<double> _p42;
        private readonly XAttributeTypedValueReference<double> _p43;
        private readonly XAttributeTypedValueReference<double> _p44;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="PolynomialCoefficientsElement"/>.
        /// </summary>
        public PolynomialCoefficientsElement() : this(EkoDataDocument.DefaultNamespace + "PolynomialCoefficients") { }

        /// <summary>
        /// Initializes a new instance of <see cref="PolynomialCoefficientsElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public PolynomialCoefficientsElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="PolynomialCoefficientsElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public PolynomialCoefficientsElement(XElement element) : base(element)
        {
            // Attribute names are plain strings, which convert implicitly to an XName with no
            // namespace, so these attributes are matched unqualified even when the element itself
            // sits in the document namespace. Matching is case-sensitive: the attribute is
            // lowercase "p11" while the property is P11, and a misspelled string here would bind
            // to a different attribute name.
            _p11 = new XAttributeTypedValueReference<double>(
                Element,
                "p11"
            );

            _p12 = new XAttributeTypedValueReference<double>(
                Element,
                "p12"
            );

            _p13 = new XAttributeTypedValueReference<double>(
                Element,
                "p13"
            );

            _p14 = new XAttributeTypedValueReference<double>(
                Element,
                "p14"
            );

            _p21 = new XAttributeTypedValueReference<double>(
                Element,
                "p21"
            );

            _p22 = new XAttributeTypedValueReference<double>(
                Element,
                "p22"
            );

            _p23 = new XAttributeTypedValueReference<double>(
                Element,
                "p23"
            );

            _p24 = new XAttributeTypedValueReference<double>(
                Element,
                "p24"
            );

            _p31 = new XAttributeTypedValueReference<double>(
                Element,
                "p31"
            );

            _p32 = new XAttributeTypedValueReference<double>(
                Element,
                "p32"
            );

            _p33 = new XAttributeTypedValueReference<double>(
                Element,
                "p33"
            );

            _p34 = new XAttributeTypedValueReference<double>(
                Element,
                "p34"
            );

            _p41 = new XAttributeTypedValueReference<double>(
                Element,
                "p41"
            );

            _p42 = new XAttributeTypedValueReference<double>(
                Element,
                "p42"
            );

            _p43 = new XAttributeTypedValueReference<double>(
                Element,
                "p43"
            );

            // This is the last of the sixteen references. Adding another attribute needs a field,
            // an assignment here and a property, and all three must use the same digits.
            _p44 = new XAttributeTypedValueReference<double>(
                Element,
                "p44"
            );
        }

        #endregion

        #region Properties

        /// <summary>
        /// This class does no parsing, range or finiteness check of its own; the getter returns
        /// whatever the reference yields, and callers must handle null because the type is
        /// nullable.
        /// </summary>
        public double? P11
        {
            get => _p11.Value;
            set => _p11.Value = value;
        }

        public double? P12
        {
            get => _p12.Value;
            set => _p12.Value = value;
        }

        public double? P13
        {
            get => _p13.Value;
            set => _p13.Value = value;
        }

        public double? P14
        {
            get => _p14.Value;
            set => _p14.Value = value;
        }

        public double? P21
        {
            get => _p21.Value;
            set => _p21.Value = value;
        }

        public double? P22
        {
            get => _p22.Value;
            set => _p22.Value = value;
        }

        /// <summary>
        /// Each property must forward to the field with its own digits. P23 forwarding to _p23 is
        /// the only link between this property and the attribute "p23", so a crossed field would
        /// read and write another coefficient.
        /// </summary>
        public double? P23
        {
            get => _p23.Value;
            set => _p23.Value = value;
        }

        public double? P24
        {
            get => _p24.Value;
            set => _p24.Value = value;
        }

        public double? P31
        {
            get => _p31.Value;
            set => _p31.Value = value;
        }

        public double? P32
        {
            get => _p32.Value;
            set => _p32.Value = value;
        }

        public double? P33
        {
            get => _p33.Value;
            set => _p33.Value = value;
        }

        public double? P34
        {
            get => _p34.Value;
            set => _p34.Value = value;
        }

        public double? P41
        {
            get => _p41.Value;
            set => _p41.Value = value;
        }

        public double? P42
        {
            get => _p42.Value;
            set => _p42.Value = value;
        }

        public double? P43
        {
            get => _p43.Value;
            set => _p43.Value = value;
        }

        public double? P44
        {
            get => _p44.Value;
            set => _p44.Value = value;
        }

        #endregion
    }
}
