/*
 * Wraps an XML element and exposes its direct Monitor child elements as Monitor objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace BelneVel.MadaConfiguration.Parsing.NextGeneration
{
    using System;

    internal class CurrentMonitoring
    {
        private readonly XElement element;
        private List<Monitor> monitors;

        public CurrentMonitoring(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// The list is built on first read and then cached. Monitor children added to the element
        /// afterwards are not picked up, and every caller shares, and can modify, the same list.
        /// </summary>
        public List<Monitor> Monitors => monitors ?? (monitors = element
                                                             .Elements("Monitor")
                                                             .Select(modeElement => new Monitor(modeElement))
                                                             .ToList());
    }
}
