using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.JntPositionCtrl
{
    /// <summary>
    /// Describes the group of parameters of a regulation pipe.
    /// </summary>
    public class ParametersElement : XElementBase
    {
        /// <summary>
        /// Backing sequence for the Parameters collection; each added element is appended after the
        /// existing children with AddLast.
        /// </summary>
        private readonly XElementSequence<ParameterElement> parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersElement"/> class for building a new element hierarchy.
        /// </summary>
        public ParametersElement()
            : this(JntPositionCtrlDocument.DefaultNamespace + "Parameters")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        public ParametersElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        public ParametersElement(XElement element)
            : base(element)
        {
            this.parameters = new XElementSequence<ParameterElement>(
                this.Element,
                this.Namespace + "Parameter",
                x => null,
                (p, e) => p.AddLast(e));
        }

        /// <summary>
        /// Adding to this collection is how the Create methods below attach a new parameter to this
        /// element.
        /// </summary>
        public ICollection<ParameterElement> Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// Creates a new CTRLGainTab parameter element and adds it.
        /// </summary>
        /// <returns><see cref="CtrlGainTabParameterElement"/>.</returns>
        public CtrlGainTabParameterElement CreateCtrlGainTab()
        {
            // A fresh element is built on every call, so calling a Create method twice adds two
            // parameters of the same kind; no existing parameter is reused.
            CtrlGainTabParameterElement element = new CtrlGainTabParameterElement();
            this.Parameters.Add(element);
            return element;
        }

        /// <summary>
        /// Creates a new EkoData parameter element and adds it.
        /// </summary>
        /// <returns><see cref="EkoDataParameterElement"/>.</returns>
        public EkoDataParameterElement CreateEkoData()
        {
            // Always a new element, added after any parameters already present.
            EkoDataParameterElement element = new EkoDataParameterElement();
            this.Parameters.Add(element);
            return element;
        }

        /// <summary>
        /// Creates a new MaxAxisSpeed parameter element and adds it.
        /// </summary>
        /// <returns><see cref="MaxAxisSpeedParameterElement"/>.</returns>
        public MaxAxisSpeedParameterElement CreateMaxAxisSpeed()
        {
            // Always a new element, added after any parameters already present.
            MaxAxisSpeedParameterElement element = new MaxAxisSpeedParameterElement();
            this.Parameters.Add(element);
            return element;
        }
    }
}
