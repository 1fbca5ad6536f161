/*
 * Base for editor commands. It resolves the active text editor through the UI framework's current
 * frame and enables itself only when such an editor exists. It also offers debugger helpers and a
 * trace logger created on first use. Subclasses set their command name and override OnExecute,
 * which does nothing here, along with GetCommandState as needed.
 */
using Syritia.Components;
using Syritia.UIFramework;

using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.Editors.Common;
using BelneVel.EditorsAdapter.Common.Documents;

namespace BelneVel.EditorsAdapter.Common.Commands
{
  public abstract class TextEditorCommand : Syritia.Components.Command
  {
    private IOutputWindow traceLogger;

    #region Construction & destruction

    protected TextEditorCommand(IUIFramework2 uiFramework2)
    {
      UiFramework2 = uiFramework2;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Null when no frame is current or the frame's control is not an EditorControlBase. The value
    /// is read afresh on each access, so it always follows the current frame.
    /// </summary>
    public LandaliaTextEditor CurrentEditor
    {
      get
      {
        if (UiFramework2.CurrentEditor == null)
        {
          return null;
        }

        EditorControlBase editorControl = UiFramework2.CurrentEditor.Control as EditorControlBase;
        return editorControl == null ? null : editorControl.Editor;
      }
    }

    public IOutputWindow TraceLogger
    {
      // The output window is looked up on first access and cached for every later call.
      get { return this.traceLogger ?? (this.traceLogger = OutputWindow.GetInstance("BelneVel.EditorsAdapter")); }
    }

    public IUIFramework2 UiFramework2 { get; private set; }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the current command state.
    /// </summary>
    /// <param name="context"> The context to execute the command. </param>
    /// <param name="parameters"> An optional list of parameters. </param>
    /// <returns> The command state. </returns>
    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      if (CurrentEditor == null)
      {
        return CommandStates.None;
      }

      return CommandStates.Enabled;
    }

    /// <summary>
    /// Accepts a frame whose control is either the editor itself or an EditorContainer that wraps
    /// one. Any other control gives null.
    /// </summary>
    protected LandaliaTextEditor GetEditorFromFrame(IEditorFrame2 editor)
    {
      LandaliaTextEditor landaliaTextEditor = editor.Control as LandaliaTextEditor;
      if (landaliaTextEditor != null)
      {
        return landaliaTextEditor;
      }

      EditorContainer container = editor.Control as EditorContainer;
      if (container != null)
      {
        return container.Editor;
      }

      return null;
    }

    protected bool HasAttachedDebugger()
    {
      // This dereferences CurrentEditor, so call it only while an editor is active.
      IDebugger debugger = CurrentEditor.GetService<IDebugger>();
      return debugger != null && debugger.IsAttached;
    }

    /// <summary>
    /// The command execuion method.
    /// </summary>
    /// <param name="context"> A context. </param>
    /// <param name="parameters"> A list of execution parameters. </param>
    protected override void OnExecute(object context, params object[] parameters)
    {
    }

    /// <summary>
    /// Returns false with a null service when there is no debugger, when it is not attached, or
    /// when it exposes no variable service.
    /// </summary>
    protected bool TryGetDebuggerVariableService(out IVariableService variableService)
    {
      IDebugger debugger = CurrentEditor.GetService<IDebugger>();
      if (debugger == null || !debugger.IsAttached)
      {
        variableService = null;
        return false;
      }

      variableService = debugger.VariableService;
      return variableService != null;
    }

    #endregion
  }
}
