/*
 * Wraps an ECATConfigFile element whose text content is read and replaced through Value; the
 * parameterless constructor makes a new empty element.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using System.Xml.Linq;

    public class CFCoreECATConfigFileElement
    {
        private readonly XElement element;

        public CFCoreECATConfigFileElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        public CFCoreECATConfigFileElement()
        {
            element = new XElement("ECATConfigFile");
        }

        /// <summary>
        /// Reading concatenates all text below the element; SetValue replaces every existing child
        /// node with the given value as text.
        /// </summary>
        public string Value
        {
            get
            {
                return element.Value;
            }
            set
            {
                element.SetValue(value);
            }
        }

        public XElement ToXElement()
        {
            return element;
        }
    }
}
