/*
 * Wraps one SupplyMode XML element, exposing its Setup attribute and lazily creating views over
 * its Config and AxisConfig children.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

// ReSharper disable once CheckNamespace
namespace BelneVel.MadaConfiguration.Parsing.NextGeneration
{
    internal class SupplyMode
    {
        private readonly XElement element;
        private Config config;
        private CurrentMonitoring currentMonitoring;

        public SupplyMode(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public Config Config
        {
            get
            {
                // Created once and reused. If the element has no Config child, Element returns
                // null and the Config constructor throws ArgumentNullException. The field then
                // stays null, so every later read throws again.
                if (config == null)
                {
                    config = new Config(element.Element("Config"));
                }
                return config;
            }
        }

        public CurrentMonitoring CurrentMonitoring
        {
            get
            {
                if (currentMonitoring == null)
                {
                    // The monitoring data comes from the AxisConfig child, not from an element
                    // named CurrentMonitoring. The same missing-child behaviour as Config applies.
                    currentMonitoring = new CurrentMonitoring(element.Element("AxisConfig"));
                }
                return currentMonitoring;
            }
        }

        public string Setup => element.GetAttributeValue("Setup");
    }
}
