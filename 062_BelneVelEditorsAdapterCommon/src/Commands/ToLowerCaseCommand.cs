/*
 * Edit command that runs the current editor's ToLowerCase and does nothing when no editor is
 * active. Its enabled state comes from the EditCommand base.
 */
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
  public class ToLowerCaseCommand : EditCommand
  {
    public ToLowerCaseCommand(IUIFramework2 uiFramework2)
      : base(uiFramework2)
    {
      OriginalName = "Edit.ToLowerCase";
    }

    protected override void OnExecute(object context, params object[] parameters)
    {
      BelneVel.Editors.Common.LandaliaTextEditor editor = CurrentEditor;
      if (editor != null)
      {
        editor.ToLowerCase();
      }
    }
  }
}
