using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// Wraps one global parameter element. Every attribute except Index is returned as raw text, or
    /// null when absent, so callers parse MinValue, MaxValue and Value themselves.
    /// </summary>
    public class GlobalParameter
    {
        private readonly XElement element;

        public GlobalParameter(XElement element)
        {
            this.element = element;
        }

        public string Access
        {
            get { return this.element.GetAttributeValue("Access", (string)null); }
        }

        public string EvalBoundary
        {
            get { return this.element.GetAttributeValue("EvalBoundary", (string)null); }
        }

        /// <summary>
        /// Index is the only attribute converted here and must parse as an unsigned integer.
        /// </summary>
        public uint Index
        {
            get { return this.element.GetAttributeValue<uint>("Index"); }
        }

        public string MaxValue
        {
            get { return this.element.GetAttributeValue("MaxValue", (string)null); }
        }

        public string MinValue
        {
            get { return this.element.GetAttributeValue("MinValue", (string)null); }
        }

        public string Name
        {
            get { return this.element.GetAttributeValue("Name", (string)null); }
        }

        public string Type
        {
            get { return this.element.GetAttributeValue("Type", (string)null); }
        }

        public string DataType
        {
            get { return this.element.GetAttributeValue("DataType", (string)null); }
        }

        public string Value
        {
            get { return this.element.GetAttributeValue("Value", (string)null); }
        }
    }
}
