/*
 * Scripting object that also exposes a dependency container and the original wrapped object.
 */
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting
{
  public interface IExtendableScriptingObject : IScriptingObject
  {
    IContainer Container { get; }

    object OriginalObject { get; }
  }
}
