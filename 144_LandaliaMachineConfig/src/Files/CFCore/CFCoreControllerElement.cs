/*
 * Wraps a Controller element, reads its ID and optional ConfigFileName attributes, and can emit a
 * new Controller element holding just those two.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using Landalia.MachineConfig.Tools;
    using System.Xml.Linq;

    public class CFCoreControllerElement
    {
        private readonly XElement element;

        public CFCoreControllerElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public string ConfigFileName => element.GetAttributeValue("ConfigFileName", null);

        public string Id
        {
            get
            {
                return element.GetAttributeValue("ID");
            }
        }

        /// <summary>
        /// Builds a new element instead of returning the wrapped one, so other attributes or
        /// children of the source are left out; ConfigFileName is added only when its read gives a
        /// value other than null.
        /// </summary>
        public XElement ToXElement()
        {
            var result = new XElement("Controller",
                            new XAttribute("ID", Id));

            if (ConfigFileName != null)
            {
                result.Add(new XAttribute("ConfigFileName", ConfigFileName));
            }

            return result;
        }
    }
}
