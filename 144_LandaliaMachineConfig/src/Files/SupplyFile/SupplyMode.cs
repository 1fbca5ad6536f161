/*
 * Wraps one SupplyMode element and provides cached Config and CurrentMonitoring wrappers along
 * with its Setup attribute.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.SupplyFile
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
                if (config == null)
                {
                    // A missing Config child passes null to the Config constructor. The wrapper is
                    // cached after the first call.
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
                    // CurrentMonitoring wraps the AxisConfig child, not an element of its own
                    // name.
                    currentMonitoring = new CurrentMonitoring(element.Element("AxisConfig"));
                }

                return currentMonitoring;
            }
        }

        /// <summary>
        /// Read anew on every access; SupplyModes.GetMode compares against this value.
        /// </summary>
        public string Setup => element.GetAttributeValue("Setup");
    }
}
