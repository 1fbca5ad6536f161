/*
 * Command that updates the selected device controller with a project picked through
 * DialogVersionSelectionStrategy. It differs from GetLatestVersionCommand only in the strategy and
 * command name it supplies.
 */
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.UpdateLogic;
using BelneVel.CoreUtil.DependencyInjection;

namespace BelneVel.CellConfiguration.Commands
{
  public class GetSpecificVersion : UpdateSingleDeviceControllerCommand
  {
    public GetSpecificVersion( IContainer container ) : base( container )
    {
      OriginalName = "CellConfiguration.GetSpecificVersion";
    }

    public override IProjectInfoSelectionStrategy OnCreateProjectInfoSelectionStrategy()
    {
      return Container.Create<DialogVersionSelectionStrategy>();
    }
  }
}
