/*
 * Pairs the reactions to overload and underload of a tool's load; Empty, with both set to None, is
 * the check CreateTool uses when none is given.
 */
namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
  public struct ScriptingLoadDataCheck
  {
    public ScriptingLoadDataCheck(ScriptingLoadDataCheckReaction overload, ScriptingLoadDataCheckReaction underload)
    {
      Overload = overload;
      Underload = underload;
    }

    public static ScriptingLoadDataCheck Empty =>
      new ScriptingLoadDataCheck(ScriptingLoadDataCheckReaction.None, ScriptingLoadDataCheckReaction.None);

    public ScriptingLoadDataCheckReaction Overload { get; set; }

    public ScriptingLoadDataCheckReaction Underload { get; set; }
  }
}
