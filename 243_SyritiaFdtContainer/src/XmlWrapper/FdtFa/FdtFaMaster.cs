using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// A master of an FDT-FA process image with its devices.
    /// </summary>
    public class FdtFaMaster
    {
        public FdtFaMaster(XElement element)
        {
            this.Devices = new FdtFaDevices(element.Elements().FirstOrDefault(e => e.Name.LocalName == "Devices"));
        }

        public FdtFaDevices Devices { get; }
    }
}
