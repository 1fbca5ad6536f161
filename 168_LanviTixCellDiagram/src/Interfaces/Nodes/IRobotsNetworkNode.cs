/*
 * Tree node that exposes a robot network.
 */
using LanviTix.ProgrammingCore.RoboTeam;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface IRobotsNetworkNode: INode
    {
        IRobotNetwork RobotNetwork { get; }
    }
}
