/*
 * Exposes the managed IView, which is annotated as never null.
 */
using JetBrains.Annotations;

namespace BelneVel.AFApplicationCore.View
{
  public interface IViewManager
  {
    [NotNull]
    IView View { get; }
  }
}
