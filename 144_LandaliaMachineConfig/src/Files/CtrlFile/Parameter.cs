using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.CtrlFile
{
    /// <summary>
    /// Wraps one controller parameter element; attributes other than Index are raw text, null when absent.
    /// </summary>
    public class Parameter
    {
        private readonly XElement element;
        private IList<Set> sets;

        public Parameter(XElement element)
        {
            this.element = element;
        }

        public string Access => this.element.GetAttributeValue("Access", null);

        public string EvalBoundary => this.element.GetAttributeValue("EvalBoundary", null);

        public uint Index => this.element.GetAttributeValue<uint>("Index");

        public string MaxValue => this.element.GetAttributeValue("MaxValue", null);

        public string MinValue => this.element.GetAttributeValue("MinValue", null);

        public string Name => this.element.GetAttributeValue("Name", null);

        /// <summary>
        /// The values of the parameter per parameter set (child elements "Set"), read once.
        /// </summary>
        public IList<Set> Sets => this.sets ?? (this.sets = this.element.Elements("Set").Select(e => new Set(e)).ToList());
    }
}
