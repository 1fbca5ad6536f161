/*
 * Dialog action that closes its assigned window with a true dialog result. It uses a resource text
 * as its label and is always enabled.
 */
using LanviTix.Properties.Properties;
using TelveVo.Create3D;

namespace LanviTix.Properties.Dialogs.Actions
{
  public class OkAction : DialogActionItem
  {
    public override string Content { get; set; } = Resources.OkButton;

    public override string ControlType { get; set; } = ActionItemControlType.TextButton;

    public OkAction() : base(nameof(OkAction)) { }

    public override bool CanExecute => true;
    public override string IconName => Resources.OkButton;

    public override void Execute()
    {
      // Does nothing until the hosting dialog has set Window.
      if (Window == null)
      {
        return;
      }

      Window.DialogResult = true;
      Window.Close();

    }
  }
}
