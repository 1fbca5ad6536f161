/*
 * Wraps one existing Axis XElement as a read-only view whose ID (as an int) and ConfigFile (as
 * text) are read from the element on every access through the Tools attribute helpers, so the view
 * never caches anything.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    /// <summary>
    /// One Axis element of the drive technology file's AxisConfig.
    /// </summary>
    internal class NextGenAxisElement
    {
        private readonly XElement element;

        public NextGenAxisElement(XElement element)
        {
            // Refusing null here lets both properties use the element without checks.
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public int Id => this.element.GetAttributeValue<int>("ID");

        public string ConfigFile => this.element.GetAttributeValue("ConfigFile");
    }
}
