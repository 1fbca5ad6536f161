/*
 * Dialog action that closes its assigned window with a false dialog result. It shows as a text
 * button labelled from resources and is always executable.
 */
using LanviTix.Properties.Properties;
using TelveVo.Create3D;

namespace LanviTix.Properties.Dialogs.Actions
{
  public class CancelAction : DialogActionItem
  {
    public override string Content { get; set; } = Resources.CancelButton;

    public override string ControlType { get; set; } = ActionItemControlType.TextButton;

    public CancelAction() : base(nameof(CancelAction)) { }

    public override bool CanExecute => true;

    public override string IconName => Resources.CancelButton;

    public override void Execute()
    {
      // Without a window handed over by the hosting dialog, executing does nothing.
      if (Window == null)
      {
        return;
      }

      Window.DialogResult = false;
      Window.Close();
    }
  }
}
