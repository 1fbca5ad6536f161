using System;

using Syritia.UIFramework;

using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;

namespace BelneVel.EditorsAdapter.Common.Commands
{
  using KrlEditor = BelneVel.Editors.Krl.KrlEditor;

  /// <summary>
  /// Editor command that reverts motion paths in a KRL editor, delegating the text work to the
  /// shared RevertPath routine.
  /// </summary>
  public class RevertPathCommand : TextEditorCommand
  {
    public RevertPathCommand(IUIFramework2 uiFramework)
      : base(uiFramework)
    {
      OriginalName = "KrlEditor.RevertPath";
    }

    /// <summary>
    /// Returns the current command state.
    /// </summary>
    /// <param name="context"> The context to execute the command. </param>
    /// <param name="parameters"> An optional list of parameters. </param>
    /// <returns> The command state. </returns>
    public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
    {
      KrlEditor editor = CurrentEditor as KrlEditor;
      // Enabled only when the active editor is a KRL editor and RevertPath reports something it
      // can revert.
      if (editor != null && Editors.Krl.Commands.RevertPath.CanRevertPath(editor.TextArea))
      {
        return Syritia.Components.CommandStates.Enabled;
      }

      return Syritia.Components.CommandStates.None;
    }

    /// <summary>
    /// The command execuion method.
    /// </summary>
    /// <param name="context"> A context. </param>
    /// <param name="parameters"> A list of execution parameters. </param>
    protected override void OnExecute(object context, params object[] parameters)
    {
      LandaliaTextEditor editor = this.CurrentEditor;
      if (editor == null)
      {
        return;
      }

      try
      {
        // Failures are shown to the user through the refactoring manager when one is registered;
        // otherwise the exception is rethrown unchanged.
        Editors.Krl.Commands.RevertPath.RevertPathExecute(editor.TextArea, null);
      }
      catch (Exception e)
      {
        IRefactoringManager refactoring = editor.GetService<IRefactoringManager>();
        if (refactoring != null)
        {
          refactoring.ShowError(e.Message);
          return;
        }

        // Rethrow with "throw;" so the original stack trace is kept.
        throw;
      }
    }
  }
}
