using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.KrcAxes
{
    /// <summary>
    /// Represents the <see cref="KrcAxesAxisElement"/>.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ID: {ID}")]
    public class KrcAxesAxisElement
    {
        private readonly XElement element;
        private KrcAxesStandAloneElement standalone;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesAxisElement" /> class.
        /// </summary>
        /// <param name="element">The <see cref="XElement" /> to attach.</param>
        /// <exception cref="ArgumentNullException">element is null.</exception>
        public KrcAxesAxisElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesAxisElement" /> class.
        /// </summary>
        public KrcAxesAxisElement()
        {
            // The StandAlone wrapper gets its own element, which is not added under this Axis
            // element.
            this.element = new XElement("Axis");
            this.standalone = new KrcAxesStandAloneElement();
        }

        /// <summary>
        /// Gets the control type attribute.
        /// </summary>
        /// <value>
        /// The given control type attribute.
        /// </value>
        public string ControlType
        {
            get
            {
                // A missing attribute reads as null.
                return this.element.GetAttributeValue("ControlType", null);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this axis is a coupling axis.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a coupling axis; otherwise, <c>false</c>.
        /// </value>
        public bool Coupling
        {
            get
            {
                // A missing Coupling attribute reads as false.
                return this.element.GetAttributeValue("Coupling", false);
            }
        }

        /// <summary>
        /// Gets the axis identifier.
        /// </summary>
        /// <value>The axis identifier.</value>
        public int ID
        {
            get
            {
                return this.element.GetAttributeValue<int>("ID");
            }
        }

        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        public string Mode
        {
            get
            {
                return this.element.GetAttributeValue("Mode", null);
            }
        }

        /// <summary>
        /// Gets the stand alone element.
        /// </summary>
        /// <value>The stand alone element.</value>
        public KrcAxesStandAloneElement StandAlone
        {
            get
            {
                // Looked up once and cached. Throws ArgumentNullException when the Axis has no
                // StandAlone child, because the wrapper rejects null.
                if (standalone == null)
                {
                    XElement se = this.element.Element("StandAlone");
                    this.standalone = new KrcAxesStandAloneElement(se);
                }

                return this.standalone;
            }
        }
    }
}
