/*
 * Read-only wrapper over a Sensor XElement that reads ConfigFile as a string and ID as an int, and
 * returns that same element from ToXElement.
 */
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    using Tools;

    internal class Sensor
    {
        private readonly XElement element;

        public Sensor(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public string ConfigFile => element.GetAttributeValue("ConfigFile");

        public int Id => element.GetAttributeValue<int>("ID");

        public XElement ToXElement()
        {
            return element;
        }
    }
}
