/*
 * Adds to the shared topology alarm a text form of the affected device, its EtherCatMessage
 * category and an error message string.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    public interface IEtherCatDeviceAlarmViewModel : ITopologyAlarm
    {
        string DeviceAsString { get; }
        EtherCatMessage EtherCatMessage { get; }
        string ErrorMessage { get; }
    }
}
