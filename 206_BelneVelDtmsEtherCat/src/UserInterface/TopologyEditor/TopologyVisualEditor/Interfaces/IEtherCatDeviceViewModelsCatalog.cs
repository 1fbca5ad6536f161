/*
 * Extends the shared device view model catalog with a SaveDevicesCommand, so a catalog exposes a
 * command for saving its devices.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Command;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    public interface IEtherCatDeviceViewModelsCatalog : IDeviceViewModelsCatalog
    {
        SaveDevicesCommand SaveDevicesCommand { get; }
    }
}
