/*
 * Adds tool load data and its load check to the shared contract.
 */
namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
  public interface IScriptingTool : IScriptingFrameTcpBase
  {
    ScriptingLoadDataCheck LoadDataCheck { get; set; }

    ScriptingLoadData LoadData { get; set; }
  }
}
