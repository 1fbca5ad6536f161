/*
 * Read-only property-grid data for a selected EtherCAT communication device. It shows the station
 * display name and reference-clock flag under localized category and display names.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.EtherCat.Resources;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device;
using System.ComponentModel;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.View
{
    [Category("On-line I&M Daten und Offline Network Einstellungen")]
    public class SelectedDeviceDataForCommunicationDeviceData : ISelectedDeviceData
    {
        // Constructor used for CommunicationDevice.
        public SelectedDeviceDataForCommunicationDeviceData(
            [NotNull] EtherCatCommunicationDeviceViewModel etherCatDeviceDtm)
        {
            // Both values are copied once here. Later changes on the view model do not appear in
            // this object; a new one has to be created through the factory.
            DisplayName = etherCatDeviceDtm.DeviceDtm.DisplayStationName;
            IsReferenceClock = etherCatDeviceDtm.IsReferenceClock;
        }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_DisplayName", typeof(EtherCatDtmResources))]
        public string DisplayName { get; }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_IsReferenceClock", typeof(EtherCatDtmResources))]
        public bool IsReferenceClock { get; }
    }
}
