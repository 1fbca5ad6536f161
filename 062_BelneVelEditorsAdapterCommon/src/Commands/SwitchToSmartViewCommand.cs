using Syritia.UIFramework;

using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Commands;
using BelneVel.Krl2;

namespace BelneVel.EditorsAdapter.Common.Commands
{
  using KrlEditor = BelneVel.Editors.Krl.KrlEditor;

  /// <summary>
  /// Switches a KRL editor to the simplified view of the program.
  /// </summary>
  public class SwitchToSmartViewCommand : TextEditorCommand
  {
    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// Initializes a new instance of the <see cref="SwitchToSmartViewCommand"/> class.
    /// </summary>
    //---------------------------------------------------------------------------------------------
    public SwitchToSmartViewCommand(IUIFramework2 uiFramework)
      : base(uiFramework)
    {
      OriginalName = "KrlEditor.SwitchToSmartView";
    }

    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// Returns the current command state.
    /// </summary>
    /// <param name="context"> The context <see cref="Syritia.Components.ICommandManager" /> to execute the command. </param>
    /// <param name="parameters"> An optional list of parameters. </param>
    /// <returns> The command state. </returns>
    //---------------------------------------------------------------------------------------------
    public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
    {
      KrlEditor editor = CurrentEditor as KrlEditor;
      // Offered only for KRL editors whose file path passes IsSrcOrSubFile; any other editor gets
      // the None state.
      return editor != null && editor.FilePath.IsSrcOrSubFile() ? Syritia.Components.CommandStates.Enabled : Syritia.Components.CommandStates.None;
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
      // CurrentEditor is not null-checked here, so this relies on the command state having already
      // required a KRL editor.
      SwitchView.SwitchViewExecute(CurrentEditor.TextArea, null);
    }
  }
}
