using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// The devices of a master of an FDT-FA process image.
    /// </summary>
    public class FdtFaDevices
    {
        public FdtFaDevices(XElement element)
        {
            this.DeviceList = (element == null ? Enumerable.Empty<XElement>() : element.Elements().Where(e => e.Name.LocalName == "Device"))
                .Select(e => new FdtFaDevice(e)).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<FdtFaDevice> DeviceList { get; }
    }
}
