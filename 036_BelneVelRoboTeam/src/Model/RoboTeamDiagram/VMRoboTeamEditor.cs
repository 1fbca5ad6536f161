/*
 * Editor view model for one robo team: Valid and Closed are forwarded to VmRoboTeamDiagram, which
 * must be assigned first, and assigning it raises a property change.
 */
using BelneVel.Atoms.Device;
using BelneVel.Common.ViewModel;
using BelneVel.RoboTeam.Model.NetworkDiagram;

namespace BelneVel.RoboTeam.Model.RoboTeamDiagram
{
    public class VMRoboTeamEditor : ViewModelBase
    {
        private VMRoboTeamDiagram vmRoboTeamDiagram;

        public IRoboTeam RoboTeam { get; set; }

        public bool Valid => VmRoboTeamDiagram.Valid;

        public VMRoboTeamDiagram VmRoboTeamDiagram
        {
            get => vmRoboTeamDiagram;
            set
            {
                vmRoboTeamDiagram = value;
                FirePropertyChanged("VmRoboTeamDiagram");
            }
        }

        public void Closed()
        {
            VmRoboTeamDiagram.Closed();
        }
    }
}
