/*
 * Wraps a Monitoring XML element whose position-lag, soft position-lag, speed and speed-lag limits
 * are stored as double attributes and read and written in place.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Monitoring
    {
        private readonly XElement element;

        public Monitoring(XElement element)
        {
            // A wrong local name throws ArgumentException before the field is set, so a Monitoring
            // instance never wraps another kind of element; a null element throws
            // NullReferenceException instead.
            if (!element.Name.LocalName.Equals("Monitoring"))
            {
                throw new ArgumentException("Element must have the name Monitoring");
            }

            this.element = element;
        }

        public Monitoring()
        {
            element = new XElement("Monitoring");
        }

        public double PositionLag
        {
            get { return element.GetAttributeValue<double>("PositionLag"); }
            set { element.SetAttributeValue("PositionLag", value); }
        }

        public double PositionLagSoft
        {
            get { return element.GetAttributeValue<double>("PositionLagSoft"); }
            set { element.SetAttributeValue("PositionLagSoft", value); }
        }

        public double Speed
        {
            get { return element.GetAttributeValue<double>("Speed"); }
            set { element.SetAttributeValue("Speed", value); }
        }

        public double SpeedLag
        {
            get { return element.GetAttributeValue<double>("SpeedLag"); }
            set { element.SetAttributeValue("SpeedLag", value); }
        }

        /// <summary>
        /// The same element is returned, not a copy; adding it to a new parent while it still has
        /// one makes LINQ to XML add a clone.
        /// </summary>
        public XElement ToXElement()
        {
            return element;
        }
    }
}
