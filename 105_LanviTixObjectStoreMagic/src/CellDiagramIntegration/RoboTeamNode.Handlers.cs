using System;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
  public partial class RoboTeamNode
  {
    /// <summary>
    /// A member added to or removed from the team, or a new team name, refreshes the node.
    /// </summary>
    private void OnRoboTeamChanged(object sender, EventArgs e)
    {
      this.InvokeNodeChanged(this, "RoboTeam");
    }
  }
}
