/*
 * Contract for a configured device view model that is both a device view model over configured
 * ports and a tree-list model, so one object can serve the topology editor and a tree list. It
 * carries addressing and clock flags, DTM parameters and a link back to the editor, plus a
 * validation command and an alarm refresh.
 */
using BelneVel.Controls.TreeList;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Command;
using System.Collections.Generic;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    public interface IEtherCatConfiguredDeviceViewModel : IDeviceDtmViewModel<IConfiguredPortViewModel>, ITreeModel
    {
        ushort Alias { get; set; }
        bool Disconnectable { get; set; }
        ushort DisplayStationNameAsAddress { get; }
        bool IsReferenceClock { get; }
        DTMParameterRoot DtmParameters { get; set; }
        bool SupportsDistributedClock { get; }
        ITopologyEditorViewModel TopologyEditorViewModel { get; }
        ValidateDeviceCommand ValidateDeviceCommand { get; }

        void InitializeAvailablePorts(IEnumerable<IDeviceViewModel<IDevicePortViewModel>> allAvailableDevices);
        void UpdateAlarms();
    }
}
