/*
 * Drive with a read-only display name.
 */
namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingDrive : IScriptingObject
  {
    string DisplayName { get; }
  }
}
