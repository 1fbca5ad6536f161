using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Represents the element <c>Tension</c> and its specified namespace in <c>EKODATA.xml</c>.
    /// </summary>
    /// <remarks>
    /// Represents an underlying XML element and its attributes.<br/>
    /// <b>Is corresponding to the following element type: "TensionType"</b>
    /// </remarks>
    public class TensionElement : XElementBase
    {
        #region Fields

        /// <summary>
        /// The required child order is Torque, then Filter.
        /// </summary>
        private readonly XElementReference<TorqueElement> _torque;
        private readonly XElementReference<FilterElement> _filter;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="TensionElement"/>.
        /// </summary>
        public TensionElement() : this(EkoDataDocument.DefaultNamespace + "Tension") { }

        /// <summary>
        /// Initializes a new instance of <see cref="TensionElement"/>.
        /// </summary>
        /// <param name="name">Defines the namespace, e.g. "opc" with form {opc}</param>
        public TensionElement(XName name) : this(new XElement(name)) { }

        /// <summary>
        /// Initializes a new instance of <see cref="TensionElement"/> for parsing.
        /// </summary>
        /// <param name="element">The underlying <see cref="XElement"/>.</param>
        public TensionElement(XElement element) : base(element)
        {
            XName torqueElementName = Namespace + "Torque";

            // AddFirst keeps Torque first even when Filter was created before it.
            _torque = new XElementReference<TorqueElement>(
                Element,
                torqueElementName,
                x => new TorqueElement(x),
                ( p, e ) => p.AddFirst( e )
            );

            XName filterElementName = Namespace + "Filter";

            // Filter goes after an existing Torque. It is a FilterElement with CutoffFrequency and
            // Damping, not the Global/@Filter double.
            _filter = new XElementReference<FilterElement>(
                Element,
                filterElementName,
                x => new FilterElement(x),
                ( p, e ) => p.AddAfter( e, torqueElementName )
            );
        }

        #endregion

        #region Properties

        public TorqueElement Torque
        {
            get => _torque.Value;
            set => _torque.Value = value;
        }

        public FilterElement Filter
        {
            get => _filter.Value;
            set => _filter.Value = value;
        }

        #endregion

        #region Subelement creators

        /// <summary>
        /// Creates the child element <c>Torque</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public TorqueElement CreateTorque()
        {
            return _torque.Create();
        }
        /// <summary>
        /// Creates the child element <c>Filter</c>.
        /// </summary>
        /// <returns>The instantiated and parented (!) element.</returns>
        public FilterElement CreateFilter()
        {
            return _filter.Create();
        }

        #endregion
    }
}
