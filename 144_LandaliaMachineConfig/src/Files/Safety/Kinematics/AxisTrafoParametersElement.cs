/*
 * Wraps an axisTrafoParameters element that holds a transformationParameters child and a
 * sphereParameters child, in that order. Each child is managed by a reference object that wraps
 * the XElement in its element class. The properties get or replace a child, and the Create methods
 * ask the reference for a new one.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class AxisTrafoParametersElement : XElementBase
    {
        /// <summary>
        /// Unlike the sequences used elsewhere, each of these fields exposes one child element
        /// through Value.
        /// </summary>
        private readonly XElementReference<TransformationParametersFrameElement> transformationParameters;
        private readonly XElementReference<SphereParametersElement> sphereParameters;

        public AxisTrafoParametersElement()
            : this(KinematicsDocument.DefaultNamespace + "axisTrafoParameters")
        {
        }

        public AxisTrafoParametersElement(XName name)
            : this(new XElement(name))
        {
        }

        public AxisTrafoParametersElement(XElement element)
            : base(element)
        {
            var transformationParametersElementName = this.Namespace + "transformationParameters";
            // transformationParameters is inserted with AddFirst, and sphereParameters names it in
            // AddAfter, which fixes their order in the callbacks.
            this.transformationParameters = new XElementReference<TransformationParametersFrameElement>(
                this.Element,
                transformationParametersElementName,
                x => new TransformationParametersFrameElement(x),
                (p, e) => p.AddFirst(e));

            var sphereParametersElementName = this.Namespace + "sphereParameters";
            this.sphereParameters = new XElementReference<SphereParametersElement>(
                this.Element,
                sphereParametersElementName,
                x => new SphereParametersElement(x),
                (p, e) => p.AddAfter(e, transformationParametersElementName));
        }

        public TransformationParametersFrameElement TransformationParameters
        {
            get
            {
                return this.transformationParameters.Value;
            }

            set
            {
                this.transformationParameters.Value = value;
            }
        }

        public SphereParametersElement SphereParameters
        {
            get
            {
                return this.sphereParameters.Value;
            }

            set
            {
                this.sphereParameters.Value = value;
            }
        }

        /// <summary>
        /// Delegates to the reference built in the constructor; that reference's factory lambda
        /// decides the returned wrapper type.
        /// </summary>
        public TransformationParametersFrameElement CreateTransformationParameters()
        {
            return this.transformationParameters.Create();
        }

        public SphereParametersElement CreateSphereParameters()
        {
            return this.sphereParameters.Create();
        }
    }
}
