using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    /// <summary>
    /// The view model of the EtherCAT topology editor: device catalog, cable links and the
    /// communication state of the master.
    /// </summary>
    public interface IEtherCatTopologyEditorViewModel : ITopologyEditorViewModel
    {
    }
}
