/*
 * Wraps a speed-torque XML element and exposes its direct SpeedTorque children as SpeedTorque
 * objects.
 */
namespace BelneVel.MadaConfiguration.Parsing.SimuAxis
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.CoreUtil.ExtensionMethods;
    using System.Xml.Linq;

    /// <summary>
    /// The <see cref="SpeedTorqueData"/> class.
    /// </summary>
    public class SpeedTorqueData
    {

        private readonly XElement element;
        private IList<SpeedTorque> speedtorque;


        public SpeedTorqueData(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }


        /// <summary>
        /// The list is built on first read and cached, so SpeedTorque children added to the element
        /// later are not picked up. The element's own attributes are never read.
        /// </summary>
        public IList<SpeedTorque> SpeedTorque => speedtorque ?? (speedtorque = element
                                                             .Elements("SpeedTorque")
                                                             .Select(x => new SpeedTorque(x))
                                                             .ToList());


        
    }
        
}
