using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Describes the device.
    /// </summary>
    public class DeviceElement : XElementBase
    {
        /// <summary>
        /// Global is a single optional child. The Axis elements form a repeated sequence that must
        /// follow Global.
        /// </summary>
        private readonly XAttributeValueReference trafoName;
        private readonly XElementReference<GlobalElement> global;
        private readonly XElementSequence<AxisElement> axes;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceElement"/> class for building a new element hierarchy.
        /// </summary>
        public DeviceElement()
            : this(EkoDataDocument.DefaultNamespace + "Device")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        public DeviceElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        public DeviceElement(XElement element)
            : base(element)
        {
            // TrafoName is an unqualified attribute; the converter fills it from the robot trafo
            // name or the machine name.
            this.trafoName = new XAttributeValueReference(this.Element, "TrafoName");
            XName globalElementName = this.Namespace + "Global";
            // Global is inserted as the first child, ahead of any Axis elements.
            this.global = new XElementReference<GlobalElement>(
                this.Element,
                globalElementName,
                x => new GlobalElement(x),
                (p, e) => p.AddFirst(e));
            XName axisElementName = this.Namespace + "Axis";
            // New Axis elements are placed after Global. The converter creates Global before
            // adding any axis, so the written order is Global and then the axes.
            this.axes = new XElementSequence<AxisElement>(
                this.Element,
                axisElementName,
                x => new AxisElement(x),
                (p, e) => p.AddAfter(e, globalElementName));
        }

        /// <summary>
        /// The TrafoName attribute.
        /// </summary>
        public string TrafoName
        {
            get { return this.trafoName.Value; }
            set { this.trafoName.Value = value; }
        }

        /// <summary>
        /// The Global element.
        /// </summary>
        public GlobalElement Global
        {
            get { return this.global.Value; }
            set { this.global.Value = value; }
        }

        /// <summary>
        /// The Axis elements.
        /// </summary>
        public ICollection<AxisElement> Axes
        {
            // Adding an AxisElement here inserts its XML element into this device.
            get { return this.axes; }
        }

        /// <summary>
        /// Creates a Global element if it does not already exist.
        /// </summary>
        /// <returns>The existing or new <see cref="GlobalElement"/>.</returns>
        public GlobalElement CreateGlobal()
        {
            // Returns the existing Global if one exists; it never creates a second Global.
            return this.global.Create();
        }

        /// <summary>
        /// Creates and adds a new axis element.
        /// </summary>
        /// <returns>The new <see cref="AxisElement"/>.</returns>
        public AxisElement CreateAxis()
        {
            // Unlike CreateGlobal, this always adds another Axis element.
            return this.axes.Create();
        }
    }
}
