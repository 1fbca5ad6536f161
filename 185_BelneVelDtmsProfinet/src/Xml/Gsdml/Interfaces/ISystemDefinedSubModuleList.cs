/*
 * Declares its own ReadXml instead of inheriting IXmlReadable, and exposes one interface submodule
 * plus a settable array of built-in port submodules.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using System.Xml;

    public interface ISystemDefinedSubModuleList
    {
        void ReadXml(XmlReader reader);

        IInterfaceSubmoduleItem InterfaceSubmoduleItem { get; }

        IPortSubmoduleItemBuiltin[] PortSubmodules { get; set; }
    }
}
