/*
 * Device DTM contract that joins IProfinetDeviceDtm with its companion naming, controller, export,
 * network and localisation interfaces, and adds the device's IISO15745Profile.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Interfaces.Profinet;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Interfaces
{
    public interface IGenericProfinetDeviceDtm : IProfinetDeviceDtm, INamedDeviceDtm, IControllerData,
        IKpnxExport,
        INetworkInformation,
        IProvideLocalizableStrings,
        IModuleNameProvider
    {
        IISO15745Profile Profile { get; }
    }
}
