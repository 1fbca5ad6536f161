using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.CtrlFile
{
    /// <summary>
    /// The value of a controller parameter in one parameter set (e.g. PTP, CP).
    /// </summary>
    public class Set
    {
        private readonly XElement element;

        public Set(XElement element)
        {
            this.element = element;
        }

        public string Name => this.element.GetAttributeValue("Name", null);

        public string Value => this.element.GetAttributeValue("Value", null);
    }
}
