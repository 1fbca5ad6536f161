/*
 * Wraps a network diagram for an editor view: Valid and Closed are forwarded to VmNetworkDiagram,
 * which must be assigned first, and assigning it raises a property change.
 */
using BelneVel.Atoms.Device;
using BelneVel.Common.ViewModel;
using BelneVel.WorkVisualCommonUI.DiagramControl.Interfaces;

namespace BelneVel.RoboTeam.Model.NetworkDiagram
{
    public class VMRobotsNetworkEditor : ViewModelBase
    {
        private VMNetworkDiagram vmNetworkDiagram;

        public IRobotsNetwork RobotsNetwork { get; set; }

        public bool Valid => vmNetworkDiagram.Valid;

        public VMNetworkDiagram VmNetworkDiagram
        {
            get => vmNetworkDiagram;
            set
            {
                vmNetworkDiagram = value;
                FirePropertyChanged("VmNetworkDiagram");
            }
        }

        public void Closed()
        {
            VmNetworkDiagram.Closed();
        }
    }
}
