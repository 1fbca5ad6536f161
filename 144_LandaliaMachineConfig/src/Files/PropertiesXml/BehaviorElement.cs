using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.PropertiesXml
{
    /// <summary>
    /// Represents a behavior element
    /// </summary>
    internal class BehaviorElement
    {
        private readonly XElement element;
        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorElement"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public BehaviorElement(XElement element)
        {
            // A null element is rejected here, so the properties never work on null.
            this.element = element ?? throw new ArgumentNullException("element");
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BehaviorElement"/> is tool.
        /// </summary>
        /// <value>
        ///   <c>true</c> if tool; otherwise, <c>false</c>.
        /// </value>
        public bool Tool => this.element.GetAttributeValue("Tool", false);

        /// <summary>
        /// Like Tool, reads a boolean attribute, with false given as the default when it is absent.
        /// </summary>
        public bool RobRoot => this.element.GetAttributeValue("RobRoot", false);
    }
}
