/*
 * Specialises the device catalog for PROFINET topologies. It supplies the PROFINET virtual device
 * view model, and it reports a communication channel's named child DTMs through the base catalog's
 * child-added handling. The editor argument passes straight to the base constructor, and the
 * editor-less constructor passes null in its place.
 */
using System.Linq;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Device;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology
{
    public class ProfinetDeviceViewModelsCatalog : DeviceViewModelsCatalog
    {
        public ProfinetDeviceViewModelsCatalog(ITopologyServices topologyServices, ICommunicationDtmBase communicationDtm, IProfinetTopologyEditorViewModel topologyEditorViewModel) : base(topologyServices, communicationDtm, topologyEditorViewModel)
        {
        }

        /// <summary>
        /// A catalog without a topology editor, as the port list uses it.
        /// </summary>
        public ProfinetDeviceViewModelsCatalog(ITopologyServices topologyServices, ICommunicationDtmBase communicationDtm) : this(topologyServices, communicationDtm, null)
        {
        }

        /// <summary>
        /// Returns a PROFINET virtual device view model instead of the base type. It is built from
        /// the same services, station name and editor that were passed in.
        /// </summary>
        public override VirtualDeviceViewModel CreateNewVirtualPortViewModel(ITopologyServices topologyServices, ITopologyNameOfStation stationName, ITopologyEditorViewModel topologyEditorViewModel)
        {
            return new ProfinetVirtualDeviceViewModel(topologyServices, stationName, topologyEditorViewModel);
        }

        /// <summary>
        /// Each child that implements INamedDeviceDtm is reported as if it had just been added,
        /// with its SystemTag as the event tag. Other children are skipped, and a null Children
        /// collection adds nothing.
        /// </summary>
        protected override void AddChildrenToDevice(ICommunicationChannelBase commChannel)
        {
            if (commChannel.Children != null)
            {
                foreach (var childDtm in commChannel.Children.OfType<INamedDeviceDtm>())
                {
                    OnCommunicationChannelChildAdded(commChannel, new DtmEventArgs(childDtm.SystemTag, childDtm));
                }
            }
        }
    }
}
