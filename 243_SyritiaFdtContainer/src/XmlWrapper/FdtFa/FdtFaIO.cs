using System;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// An IO block of a device of an FDT-FA process image: its direction and its signals.
    /// </summary>
    public class FdtFaIO
    {
        public FdtFaIO(XElement element)
        {
            signalType type;
            this.FdtSignalType = Enum.TryParse((string)element.Attribute("signalType"), true, out type) ? type : signalType.Unknown;
            this.Signal = new FdtFaIOSignal(element.Elements().FirstOrDefault(e => e.Name.LocalName == "Signal"));
        }

        /// <summary>The direction of the block (input or output).</summary>
        public signalType FdtSignalType { get; }

        public FdtFaIOSignal Signal { get; }
    }
}
