/*
 * Contract for one device's safety configuration, split into section objects for axes, tools,
 * spaces, machine, network, safety IDs and more, plus a change-log view for list binding. It
 * raises property-change notifications, reports pending edits through ValuesChanged, and persists
 * them through Save, whose bool result goes back to the caller.
 */
using System;
using System.ComponentModel;
using System.Windows.Data;

namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyConfigDataAccess : INotifyPropertyChanged
    {
        ISafetyAxisData AxisData { get; }
        ISafetyBrakeBeforeRestrictedAreasData BrakeBeforeRestrictedAreasData { get; }
        ListCollectionView ChangeLogEntriesView { get; }
        ICipSafetyData CipSafetyData { get; }
        ISafetyInterfaceData CommunicationInterfaceData { get; }
        ICommonSafetyData CommonData { get; }
        ISafetyMachineData MachineData { get; }
        ISafetyIdData SafetyIdData { get; }
        ISafetyNetworkData SafetyNetworkData { get; }
        IProjectMetaData SafetyProjectMetaData { get; }
        ISafetySpaceData SpaceData { get; }
        ISafetyToolData ToolData { get; }
        bool ValuesChanged { get; }

        event EventHandler DataSaved;
        event EventHandler<EventArgs> ParameterValueChanged;

        bool Save();
    }
}
