using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    /// <summary>
    /// The station name of an EtherCAT device in the topology editor.
    /// </summary>
    public interface IEtherCatNameOfStation : ITopologyNameOfStation
    {
    }
}
