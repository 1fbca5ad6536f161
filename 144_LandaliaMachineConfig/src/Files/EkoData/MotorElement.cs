using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Motor</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "MotorType"</b>
    /// </remarks>
    public class MotorElement : XElementBase
    {
        #region Fields

        private readonly XAttributeTypedValueReference<double> _inertia;
        private readonly XAttributeTypedValueReference<double> _ktCorrectionFactor;
        private readonly XAttributeTypedValueReference<double> _maximumTorque;
        private readonly XElementReference<FrictionElement> _friction;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="MotorElement"/>.
        /// </summary>
        public MotorElement() : this(EkoDataDocument.DefaultNamespace + "Motor") { }

        /// <summary>
        /// Initializes a new instance of <see cref="MotorElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public MotorElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="MotorElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public MotorElement(XElement element) : base(element)
        {
            _inertia = new XAttributeTypedValueReference<double>(
                Element,
                "Inertia"
            );

            _ktCorrectionFactor = new XAttributeTypedValueReference<double>(
                Element,
                "kTCorrectionFactor"
            );

            _maximumTorque = new XAttributeTypedValueReference<double>(
                Element,
                "MaximumTorque"
            );

            XName frictionElementName = Namespace + "Friction";

            _friction = new XElementReference<FrictionElement>(
                Element,
                frictionElementName,
                x => new FrictionElement(x),
                ( p, e ) => p.AddFirst( e )
            );
        }

        #endregion

        #region Properties

        public double? Inertia
        {
            get => _inertia.Value;
            set => _inertia.Value = value;
        }

        public double? KtCorrectionFactor
        {
            get => _ktCorrectionFactor.Value;
            set => _ktCorrectionFactor.Value = value;
        }

        public double? MaximumTorque
        {
            get => _maximumTorque.Value;
            set => _maximumTorque.Value = value;
        }

        public FrictionElement Friction
        {
            get => _friction.Value;
            set => _friction.Value = value;
        }

        #endregion

        #region Subelement creators

        /// <summary>
        /// Creates the child element <c>Friction</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public FrictionElement CreateFriction()
        {
            return _friction.Create();
        }

        #endregion
    }
}
