/*
 * Creates an IView for any Window type that has a parameterless constructor.
 */
using System.Windows;

namespace BelneVel.AFApplicationCore.View
{
  public interface IViewFactory
  {
    IView CreateView<TView>() where TView : Window, new();
  }
}
