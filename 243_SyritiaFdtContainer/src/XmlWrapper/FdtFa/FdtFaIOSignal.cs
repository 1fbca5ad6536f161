using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// The signal part of an IO block of an FDT-FA process image.
    /// </summary>
    public class FdtFaIOSignal
    {
        public FdtFaIOSignal(XElement element)
        {
            this.Signals = new FdtFaSignals(element?.Elements().FirstOrDefault(e => e.Name.LocalName == "Signals"));
        }

        public FdtFaSignals Signals { get; }
    }
}
