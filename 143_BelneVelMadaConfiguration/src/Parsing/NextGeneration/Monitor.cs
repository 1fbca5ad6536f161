/*
 * Read-only view of a Monitor XML element. MaxCurrent and Time are parsed as doubles from its
 * attributes on every access, and a null element is rejected at construction.
 */
using System;
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace BelneVel.MadaConfiguration.Parsing.NextGeneration
{
    internal class Monitor
    {
        private readonly XElement element;

        public Monitor(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public double MaxCurrent => element.GetAttributeValue<double>("MaxCurrent");
        public double Time => element.GetAttributeValue<double>("Time");
    }
}
