/*
 * Property-grid data for a selected offline EtherCAT connection. It shows the from and to ports
 * and lets the user toggle the Disconnectable flag of the connection's configured device.
 * Disconnectable reads and writes through to that configured-device view model, and the port names
 * are read from the connection on every access, so the grid always reflects the current view-model
 * state.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.EtherCat.Resources;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.ConnectionsSynchronizer;
using System.ComponentModel;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.View
{
    [Category("On-line I&M Daten und Offline Network Einstellungen")]
    public class SelectedLinkData : ISelectedLinkData
    {
        [NotNull] private readonly EtherCatOfflineConnectionViewModel connectionViewModel;

        public SelectedLinkData([NotNull] EtherCatOfflineConnectionViewModel connectionViewModel)
        {
            this.connectionViewModel = connectionViewModel;
        }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_Disconnectable", typeof(EtherCatDtmResources))]
        public bool Disconnectable
        {
            get { return connectionViewModel.ConfiguredDeviceViewModel.Disconnectable; }
            set
            {
                // Leaves the configured device untouched when the value is unchanged, so only real
                // edits reach the view model.
                if (connectionViewModel.ConfiguredDeviceViewModel.Disconnectable == value)
                {
                    return;
                }

                connectionViewModel.ConfiguredDeviceViewModel.Disconnectable = value;
            }
        }

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_From", typeof(EtherCatDtmResources))]
        public string FromPort => connectionViewModel.FromPort;

        [LocalizedCategory("IM_Misc", typeof(EtherCatDtmResources))]
        [LocalizedDisplayName("IM_To", typeof(EtherCatDtmResources))]
        public string ToPort => connectionViewModel.ToPort;
    }
}
