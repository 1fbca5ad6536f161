/*
 * Wraps one AdditionalBrake XML element and exposes its brake timings, holding torque and
 * short-circuit-stop flag as typed properties. Each getter reads an attribute straight from that
 * element and each setter writes one back, so every change lands in whatever XML tree the element
 * belongs to. You can wrap an existing element, or the parameterless constructor creates a new
 * parentless one. ToXElement hands back that same element so it can be inserted elsewhere.
 */
namespace Landalia.MachineConfig.Files.AxisFile
{
    using System;
    using System.Diagnostics;
    using System.Xml.Linq;
    using Landalia.MachineConfig.Tools;

    [DebuggerDisplay("OpenTime = {OpenTime}, CloseTime = {CloseTime}, DelayTime = {DelayTime}, HoldingTorque = {HoldingTorque}, Disable SCS = {DisableShortCircuitStop}")]
    public class AdditionalBrake
    {
        private readonly XElement element;

        public AdditionalBrake(XElement element)
        {
            // Only the local name is compared, so an AdditionalBrake element in any namespace is
            // accepted; any other name throws before the field is assigned.
            if (!element.Name.LocalName.Equals("AdditionalBrake"))
            {
                throw new ArgumentException("Element must have the name Monitoring");
            }

            this.element = element;
        }

        public AdditionalBrake()
        {
            // The new element has no attributes until a setter runs.
            element = new XElement("AdditionalBrake");
        }

        public double CloseTime
        {
            get
            {
                return element.GetAttributeValue<double>("CloseTime");
            }
            set
            {
                element.SetAttributeValue("CloseTime", value);
            }
        }

        public double DelayTime
        {
            get
            {
                return element.GetAttributeValue<double>("DelayTime");
            }
            set
            {
                element.SetAttributeValue("DelayTime", value);
            }
        }

        /// <summary>
        /// Stored under the attribute DisableSCS rather than under the property name;
        /// SetAttributeValue writes the bool as true or false.
        /// </summary>
        public bool DisableShortCircuitStop
        {
            get
            {
                return element.GetAttributeValue<bool>("DisableSCS");
            }
            set
            {
                element.SetAttributeValue("DisableSCS", value);
            }
        }

        public double HoldingTorque
        {
            get
            {
                return element.GetAttributeValue<double>("HoldingTorque");
            }
            set
            {
                element.SetAttributeValue("HoldingTorque", value);
            }
        }

        public double OpenTime
        {
            get
            {
                return element.GetAttributeValue<double>("OpenTime");
            }
            set
            {
                element.SetAttributeValue("OpenTime", value);
            }
        }

        /// <summary>
        /// Returns the wrapped instance itself, so later property sets still change the element the
        /// caller received.
        /// </summary>
        public XElement ToXElement()
        {
            return element;
        }
    }
}
