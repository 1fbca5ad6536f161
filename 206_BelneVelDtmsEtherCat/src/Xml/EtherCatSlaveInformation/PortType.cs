/*
 * Port kinds; Unknown at 0, the default, differs from None, an explicit value at 3.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum PortType
    {
        Unknown,
        MediaInformationInterface,
        EBus,
        None
    }
}
