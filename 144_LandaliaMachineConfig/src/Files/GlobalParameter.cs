/*
 * Exposes one XML element as a global parameter record whose attributes are read on demand through
 * the attribute extension methods. Every property except Index is a string read with null passed
 * as the second argument. Nothing is cached, so each property read queries the element again.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files
{
    public class GlobalParameter
    {
        private readonly XElement element;

        public GlobalParameter(XElement element)
        {
            this.element = element;
        }

        public string Access
        {
            get { return this.element.GetAttributeValue("Access", null); }
        }

        public string EvalBoundary
        {
            get { return this.element.GetAttributeValue("EvalBoundary", null); }
        }

        /// <summary>
        /// The only property read through the typed generic overload, so the attribute text is
        /// turned into an unsigned integer rather than returned as a string.
        /// </summary>
        public uint Index
        {
            get { return this.element.GetAttributeValue<uint>("Index"); }
        }

        public string MaxValue
        {
            get { return this.element.GetAttributeValue("MaxValue", null); }
        }

        public string MinValue
        {
            get { return this.element.GetAttributeValue("MinValue", null); }
        }

        public string Name
        {
            get { return this.element.GetAttributeValue("Name", null); }
        }

        public string Type
        {
            get { return this.element.GetAttributeValue("Type", null); }
        }

        public string DataType
        {
            get { return this.element.GetAttributeValue("DataType", null); }
        }

        public string Value
        {
            get { return this.element.GetAttributeValue("Value", null); }
        }
    }
}
