using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
  /// <summary>
  /// Removes comments from the selected lines of the active editor.
  /// </summary>
  public class UncommentCommand : TextEditorCommand
  {
    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// Initializes a new instance of the <see cref="UncommentCommand"/> class.
    /// </summary>
    //---------------------------------------------------------------------------------------------
    public UncommentCommand(IUIFramework2 uiFramework2)
      : base(uiFramework2)
    {
      OriginalName = "Edit.Uncomment";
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
      // Enabled only when an editor is active and reports that it can uncomment.
      if (CurrentEditor != null && CurrentEditor.CanUncomment)
      {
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
      // The editor is checked again because it may have closed after the state was queried.
      if (CurrentEditor != null)
      {
        CurrentEditor.Uncomment();
      }
    }
  }
}
