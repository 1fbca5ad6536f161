using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// The IO blocks of a device of an FDT-FA process image.
    /// </summary>
    public class FdtFaIOs
    {
        public FdtFaIOs(XElement element)
        {
            this.IO = (element == null ? Enumerable.Empty<XElement>() : element.Elements().Where(e => e.Name.LocalName == "IO"))
                .Select(e => new FdtFaIO(e)).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<FdtFaIO> IO { get; }
    }
}
