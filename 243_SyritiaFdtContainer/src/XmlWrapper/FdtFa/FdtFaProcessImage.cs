using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// An FDT-FA process image read from the document a DTM gave (ProcessImage / Masters / Master / Devices / Device
    /// (id) / IOs / IO (signalType) / Signal / Signals / Signal (name, addressOffset, iecDataType, dataLength)).
    /// </summary>
    public class FdtFaProcessImage : IFdtFaProcessImage
    {
        public FdtFaProcessImage(string xml)
        {
            this.Xml = xml ?? string.Empty;
            var root = string.IsNullOrEmpty(xml) ? null : XDocument.Parse(xml).Root;
            this.Masters = new FdtFaMasters(root?.Elements().FirstOrDefault(e => e.Name.LocalName == "Masters"));
        }

        public string Xml { get; }

        public FdtFaMasters Masters { get; }
    }
}
