/*
 * Wraps an AdditionalBrake XML element so that its holding torque, open, close and delay times and
 * its short-circuit-stop flag are read and written straight through attributes; there is no
 * separate state, so each setter changes the element at once and ToXElement hands back that same
 * live element.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class AdditionalBrake
    {
        private readonly XElement element;

        public AdditionalBrake(XElement element)
        {
            // Only the local name is compared, so a namespaced AdditionalBrake is accepted; a null
            // element throws NullReferenceException here.
            if (!element.Name.LocalName.Equals("AdditionalBrake"))
            {
                throw new ArgumentException("Element must have the name AdditionalBrake");
            }

            this.element = element;
        }

        public AdditionalBrake()
        {
            element = new XElement("AdditionalBrake");
        }

        public double HoldingTorque
        {
            get { return element.GetAttributeValue<double>("HoldingTorque"); }
            set { element.SetAttributeValue("HoldingTorque", value); }
        }

        public double OpenTime
        {
            get { return element.GetAttributeValue<double>("OpenTime"); }
            set { element.SetAttributeValue("OpenTime", value); }
        }

        public double CloseTime
        {
            get { return element.GetAttributeValue<double>("CloseTime"); }
            set { element.SetAttributeValue("CloseTime", value); }
        }

        public double DelayTime
        {
            get { return element.GetAttributeValue<double>("DelayTime"); }
            set { element.SetAttributeValue("DelayTime", value); }
        }

        public bool DisableShortCircuitStop
        {
            // The property name and the attribute name differ: the flag is stored in the
            // DisableSCS attribute.
            get { return element.GetAttributeValue<bool>("DisableSCS"); }
            set { element.SetAttributeValue("DisableSCS", value); }
        }

        public XElement ToXElement()
        {
            return element;
        }
    }
}
