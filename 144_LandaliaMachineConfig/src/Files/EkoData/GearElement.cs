using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Gear</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "GearType"</b>
    /// </remarks>
    public class GearElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// Children must appear as Friction, Damper, Spring; each reference carries its own insert
        /// rule to keep that order.
        /// </summary>
        private readonly XElementReference<FrictionElement> _friction;
        private readonly XElementReference<DamperElement> _damper;
        private readonly XElementReference<SpringElement> _spring;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="GearElement"/>.
        /// </summary>
        public GearElement() : this(EkoDataDocument.DefaultNamespace + "Gear") { }

        /// <summary>
        /// Initializes a new instance of <see cref="GearElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public GearElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="GearElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public GearElement(XElement element) : base(element)
        {
            // Child names are built from Namespace, not EkoDataDocument.DefaultNamespace, so
            // lookups and new children share this element's namespace.
            XName frictionElementName = Namespace + "Friction";

            // AddFirst keeps Friction ahead of Damper and Spring even when it is created last.
            _friction = new XElementReference<FrictionElement>(
                Element,
                frictionElementName,
                x => new FrictionElement(x),
                ( p, e ) => p.AddFirst( e )
            );

            XName damperElementName = Namespace + "Damper";

            // The names passed to AddAfter are the siblings that must come before Damper.
            _damper = new XElementReference<DamperElement>(
                Element,
                damperElementName,
                x => new DamperElement(x),
                ( p, e ) => p.AddAfter( e, frictionElementName )
            );

            XName springElementName = Namespace + "Spring";

            // Spring lists both Friction and Damper, so it goes after whichever of them is
            // present; with only Friction present it follows Friction.
            _spring = new XElementReference<SpringElement>(
                Element,
                springElementName,
                x => new SpringElement(x),
                ( p, e ) => p.AddAfter( e, frictionElementName, damperElementName )
            );
        }

        #endregion

        #region Properties

        public FrictionElement Friction
        {
            get => _friction.Value;
            set => _friction.Value = value;
        }

        public DamperElement Damper
        {
            get => _damper.Value;
            set => _damper.Value = value;
        }

        public SpringElement Spring
        {
            get => _spring.Value;
            set => _spring.Value = value;
        }

        #endregion

        #region Subelement creators

        /// <summary>
        /// Creates the child element <c>Friction</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public FrictionElement CreateFriction()
        {
            // The order of Create calls does not matter: CreateSpring followed by CreateFriction
            // still yields Friction before Spring.
            return _friction.Create();
        }
        /// <summary>
        /// Creates the child element <c>Damper</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public DamperElement CreateDamper()
        {
            return _damper.Create();
        }
        /// <summary>
        /// Creates the child element <c>Spring</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public SpringElement CreateSpring()
        {
            return _spring.Create();
        }

        #endregion
    }
}
