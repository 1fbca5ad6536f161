using Syritia.Components;
using Syritia.UIFramework;

using BelneVel.Editors.Common;

namespace BelneVel.EditorsAdapter.Common.Commands
{
  /// <summary>
  /// Undoes the last edit in the active editor.
  /// </summary>
  public class UndoCommand : TextEditorCommand
  {
    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// Initializes a new instance of the <see cref="UndoCommand"/> class.
    /// </summary>
    //---------------------------------------------------------------------------------------------
    public UndoCommand(IUIFramework2 uiFramework2)
      : base(uiFramework2)
    {
      OriginalName = "Edit.Undo";
    }

    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// Returns the current command state.
    /// </summary>
    /// <param name="context"> The context <see cref="ICommandManager" /> to execute the command. </param>
    /// <param name="parameters"> An optional list of parameters. </param>
    /// <returns> The command state. </returns>
    //---------------------------------------------------------------------------------------------
    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      if (CurrentEditor != null && CurrentEditor.CanUndo)
      {
        // Undo is disabled while a MultiSegmentInputHandler service is registered on the editor,
        // even if there is undo history.
        if (CurrentEditor.GetService<MultiSegmentInputHandler>() != null)
        {
          return CommandStates.None;
        }

        return CommandStates.Enabled;
      }

      return CommandStates.None;
    }

    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// The command execuion method.
    /// </summary>
    /// <param name="context"> A context. </param>
    /// <param name="parameters"> A list of execution parameters. </param>
    //---------------------------------------------------------------------------------------------
    protected override void OnExecute(object context, params object[] parameters)
    {
      // Checked again at execution time because the state may have changed since the query.
      if (CurrentEditor != null && CurrentEditor.CanUndo)
      {
        CurrentEditor.Undo();
      }
    }
  }
}
