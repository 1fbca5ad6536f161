using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// A parameter of Parameters.xml given by its value as text.
    /// </summary>
    public class MadaCmsValueBasedParameter
    {
        private readonly XElement element;

        public MadaCmsValueBasedParameter(XElement element)
        {
            this.element = element;
        }

        public string Name => this.element.GetAttributeValue("Name");

        public string Value => this.element.GetAttributeValue("Value");
    }
}
