using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// The signals of an IO block of an FDT-FA process image.
    /// </summary>
    public class FdtFaSignals
    {
        public FdtFaSignals(XElement element)
        {
            this.Signal = (element == null ? Enumerable.Empty<XElement>() : element.Elements().Where(e => e.Name.LocalName == "Signal"))
                .Select(e => new FdtFaSignal(e)).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<FdtFaSignal> Signal { get; }
    }
}
