/*
 * Describes one end of a port link: an uplink flag, an optional Physic character, a system tag and
 * the offline partner port.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    public interface IPortConnector
    {
        bool IsUpLink { get; }
        char? Physic { get; }
        string SystemTag { get; }

        IPortViewModel PartnerPortOffline { get; }
    }
}
