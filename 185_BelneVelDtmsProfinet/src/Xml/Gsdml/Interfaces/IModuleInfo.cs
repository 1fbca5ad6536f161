/*
 * Descriptive module data filled by ReadXml: name, order number, vendor, hardware and software
 * releases, category and info text.
 */
using System.Xml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IModuleInfo
    {
        void ReadXml(XmlReader reader);

        ITextReference Name { get; set; }
        IStringValue OrderNumber { get; set; }
        IStringValue VendorName { get; set; }
        IStringValue HardwareRelease { get; set; }
        IStringValue SoftwareRelease { get; set; }
        string CategoryRef { get; set; }
        /// <summary>
        /// InfoText alone has no setter here.
        /// </summary>
        ITextReference InfoText { get; }
    }
}
