/*
 * Tree node that exposes a robot team.
 */
using LanviTix.ProgrammingCore.RoboTeam;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface IRoboTeamNode : INode
    {
        IRoboTeam RoboTeam { get; }
    }
}
