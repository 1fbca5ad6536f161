using System.ComponentModel;
using LanviTix.ProgrammingCore.RoboTeam;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
    public partial class RobotsNetworkNode
    {
        /// <summary>
        /// A change of the network component's name or category refreshes the node.
        /// </summary>
        private void SimComponent_OnPropertyContainerChanged(object sender, PropertyChangedEventArgs e)
        {
            this.InvokeNodeChanged(this, e.PropertyName);
        }

        /// <summary>
        /// A change of the network (teams, members) refreshes the node, whose children are the teams.
        /// </summary>
        private void OnRobotNetwork_OnChanged(object sender, RobotNetworkChangedEventArgs e)
        {
            this.InvokeNodeChanged(this, "RobotNetwork");
        }
    }
}
