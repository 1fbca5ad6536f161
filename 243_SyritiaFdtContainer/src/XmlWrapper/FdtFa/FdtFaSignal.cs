using System;
using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// A signal of an FDT-FA process image: name, byte address in the block (none when the DTM gave none), IEC data
    /// type and length in bits.
    /// </summary>
    public class FdtFaSignal
    {
        public FdtFaSignal(XElement element)
        {
            faIecDataType dataType;
            this.Name = (string)element.Attribute("name") ?? string.Empty;
            this.AddressOffset = (uint?)element.Attribute("addressOffset");
            this.IecDataType = Enum.TryParse((string)element.Attribute("iecDataType"), true, out dataType) ? dataType : default(faIecDataType);
            this.DataLength = (uint?)element.Attribute("dataLength") ?? 0;
        }

        public string Name { get; }

        public uint? AddressOffset { get; }

        public faIecDataType IecDataType { get; }

        public uint DataLength { get; }
    }
}
