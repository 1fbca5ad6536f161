/*
 * Scripting object that exposes the option packages collection.
 */
namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptRunner : IScriptingObject
  {
    IOptionPackageScripting OptionPackages { get; }
  }
}
