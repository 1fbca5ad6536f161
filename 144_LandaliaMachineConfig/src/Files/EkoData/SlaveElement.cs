using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Slave</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "SlaveType"</b>
    /// </remarks>
    public class SlaveElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// The required child order is Motor, then Tension.
        /// </summary>
        private readonly XElementReference<MotorElement> _motor;
        private readonly XElementReference<TensionElement> _tension;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="SlaveElement"/>.
        /// </summary>
        public SlaveElement() : this(EkoDataDocument.DefaultNamespace + "Slave") { }

        /// <summary>
        /// Initializes a new instance of <see cref="SlaveElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public SlaveElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="SlaveElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public SlaveElement(XElement element) : base(element)
        {
            // Names come from Namespace, so lookups and new children share this element's
            // namespace.
            XName motorElementName = Namespace + "Motor";

            // AddFirst keeps Motor first even if Tension was created earlier.
            _motor = new XElementReference<MotorElement>(
                Element,
                motorElementName,
                x => new MotorElement(x),
                ( p, e ) => p.AddFirst( e )
            );

            XName tensionElementName = Namespace + "Tension";

            // Tension is inserted after an existing Motor.
            _tension = new XElementReference<TensionElement>(
                Element,
                tensionElementName,
                x => new TensionElement(x),
                ( p, e ) => p.AddAfter( e, motorElementName )
            );
        }

        #endregion

        #region Properties

        /// <summary>
        /// This Motor carries its own Friction child, separate from any Gear/Friction.
        /// </summary>
        public MotorElement Motor
        {
            get => _motor.Value;
            set => _motor.Value = value;
        }

        public TensionElement Tension
        {
            get => _tension.Value;
            set => _tension.Value = value;
        }

        #endregion

        #region Subelement creators

        /// <summary>
        /// Creates the child element <c>Motor</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public MotorElement CreateMotor()
        {
            return _motor.Create();
        }
        /// <summary>
        /// Creates the child element <c>Tension</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public TensionElement CreateTension()
        {
            return _tension.Create();
        }

        #endregion
    }
}
