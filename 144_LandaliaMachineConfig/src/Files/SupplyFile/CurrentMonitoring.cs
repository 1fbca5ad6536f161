using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.SupplyFile
{
    /// <summary>
    /// The current monitoring data of a supply mode, held in its AxisConfig element.
    /// </summary>
    internal class CurrentMonitoring
    {
        private readonly XElement element;

        public CurrentMonitoring(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }
    }
}
