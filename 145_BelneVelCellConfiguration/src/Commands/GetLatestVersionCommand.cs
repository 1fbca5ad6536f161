/*
 * Command that updates the selected device controller with the project picked by
 * LatestVersionOfActiveProject. Building the workflow, running it and reporting errors all come
 * from UpdateSingleDeviceControllerCommand.
 */
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.UpdateLogic;
using BelneVel.CoreUtil.DependencyInjection;

namespace BelneVel.CellConfiguration.Commands
{
  public class GetLatestVersionCommand : UpdateSingleDeviceControllerCommand
  {
    public GetLatestVersionCommand( IContainer container ) : base( container )
    {
      OriginalName = "CellConfiguration.GetLatestVersion";
    }

    public override IProjectInfoSelectionStrategy OnCreateProjectInfoSelectionStrategy()
    {
      return Container.Create<LatestVersionOfActiveProject>();
    }
  }
}
