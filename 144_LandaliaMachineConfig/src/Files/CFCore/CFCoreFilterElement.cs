/*
 * Read-only wrapper over a PreFilter or PostFilter element, giving its ID and optional
 * ConfigFileName attributes read live on each access.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using Landalia.MachineConfig.Tools;
    using System.Xml.Linq;

    public class CfCoreFilterElement
    {
        private readonly XElement element;

        public CfCoreFilterElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public string ConfigFileName => element.GetAttributeValue("ConfigFileName", null);

        /// <summary>
        /// The attribute name is upper-case ID; lookups in the control wrapper compare its value
        /// ignoring case.
        /// </summary>
        public string Id => element.GetAttributeValue("ID");
    }
}
