/*
 * Read-only view of a supply mode's Config XElement, exposing its ServoFile attribute as text read
 * from the element on each access.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.SupplyFile
{
    /// <summary>
    /// The Config element of a supply mode.
    /// </summary>
    internal class Config
    {
        private readonly XElement element;

        public Config(XElement element)
        {
            // Null is rejected up front so ServoFile can use the element unchecked.
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public string ServoFile => this.element.GetAttributeValue("ServoFile");
    }
}
