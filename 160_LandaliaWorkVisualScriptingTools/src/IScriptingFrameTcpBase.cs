/*
 * Declares what tools and bases share: an index, a name, an editable display name and frame, and
 * removal and moving.
 */
namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
  public interface IScriptingFrameTcpBase : IScriptingObject
  {
    int Index { get; }

    string Name { get; }

    string DisplayName { get; set; }

    ScriptingFrame Frame { get; set; }

    void Remove();

    void Move(int index);
  }
}
