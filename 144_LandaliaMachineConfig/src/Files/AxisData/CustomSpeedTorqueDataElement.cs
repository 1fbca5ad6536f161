/*
 * Adds an Enabled flag attribute to the torque characteristic line element. The SpeedTorque list
 * and the x-Axis and y-Axis children come from the base class. The base class sets up its helpers
 * on the same element before this constructor adds its own.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    public class CustomSpeedTorqueDataElement : BaseTorqueCharLineTypeElement
    {
        public CustomSpeedTorqueDataElement()
            : this(AxisDataDocument.DefaultNamespace + "CustomSpeedTorqueData")
        {
        }

        public CustomSpeedTorqueDataElement(XName name)
            : this(new XElement(name))
        {
        }

        public CustomSpeedTorqueDataElement(XElement element)
            : base(element)
        {
            // The helper runs after base(element), so Element is already set at this point.
            this.enabled = new XAttributeTypedValueReference<bool>(Element, "Enabled");
        }

        private readonly XAttributeTypedValueReference<bool> enabled;

        /// <summary>
        /// Gets or sets the 'Enabled' attribute on the element.
        /// </summary>
        public bool? Enabled
        {
            get
            {
                return this.enabled.Value;
            }
            set
            {
                this.enabled.Value = value;
            }
        }
    }
}
