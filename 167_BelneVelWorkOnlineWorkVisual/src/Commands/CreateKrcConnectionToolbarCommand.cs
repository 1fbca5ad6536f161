/*
 * Toolbar variant of the KRC connection command: it registers under its own command name and
 * reports Enabled whenever the component's workspace is valid, otherwise None.
 */
using Syritia.Components;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
  public class CreateKrcConnectionToolbarCommand : CreateKrcConnectionCommand
  {
    public CreateKrcConnectionToolbarCommand(WorkOnlineWorkVisualComponent component) : base(component)
    {
      OriginalName = "BelneVel.CreateKrcConnectionToolbar";
    }

    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      if (!Component.IsWorkspaceValid())
        return CommandStates.None;

      return CommandStates.Enabled;
    }
  }
}
