using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// A device of an FDT-FA process image: its id (the system tag of its DTM) and its IO blocks.
    /// </summary>
    public class FdtFaDevice
    {
        public FdtFaDevice(XElement element)
        {
            this.Id = (string)element.Attribute("id") ?? string.Empty;
            this.IOs = new FdtFaIOs(element.Elements().FirstOrDefault(e => e.Name.LocalName == "IOs"));
        }

        public string Id { get; }

        public FdtFaIOs IOs { get; }
    }
}
