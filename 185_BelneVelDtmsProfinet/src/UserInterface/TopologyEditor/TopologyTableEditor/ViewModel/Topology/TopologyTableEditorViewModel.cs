using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyTableEditor.ViewModel.Topology
{
    /// <summary>
    /// The topology editor model of a PROFINET communication DTM as the table (and the diagram
    /// built on it) shows it: planned connections, a live scan and adopting scanned connections.
    /// </summary>
    public class TopologyTableEditorViewModel : ProfinetTopologyEditorViewModel
    {
        public TopologyTableEditorViewModel(ProfinetCommunicationDtm profinetCommunicationDtm, ProfinetTopologyServices topologyServices)
            : base(profinetCommunicationDtm, topologyServices)
        {
        }
    }
}
