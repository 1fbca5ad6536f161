using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;


namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    /// <summary>
    /// Wraps one Channel element; ID is read as an int and Description as a string.
    /// </summary>
    internal class Channel
    {
        private readonly XElement element;
        /// <summary>
        /// A null element throws ArgumentNullException.
        /// </summary>
        public Channel(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException("element");
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description => element.GetAttributeValue("Description");
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id => element.GetAttributeValue<int>("ID");

    }
}
