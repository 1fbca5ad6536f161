namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
  /// <summary>
  /// Base frame of a controller; it moves only to a free index within the configured bases count.
  /// </summary>
  public interface IScriptingBase : IScriptingFrameTcpBase
  {
  }
}
