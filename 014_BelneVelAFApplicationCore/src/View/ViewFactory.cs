/*
 * Creates a new window of the requested type. It wraps that window in a View<TView> together with
 * the application and UI dispatcher given at construction.
 */
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.CoreUtil.Windows;
using System;
using System.Windows;

namespace BelneVel.AFApplicationCore.View
{
  public class ViewFactory : IViewFactory
  {
    public ViewFactory([NotNull] ITheApplication theApplication, [NotNull] IUiDispatcher uiDispatcher)
    {
      this.theApplication = theApplication ?? throw new ArgumentNullException(nameof(theApplication));
      this.uiDispatcher = uiDispatcher ?? throw new ArgumentNullException(nameof(uiDispatcher));
    }

    public IView CreateView<TView>() where TView : Window, new()
    {
      var newWindow = new TView();
      // typeof(TView).Name is the bare type name, without its namespace.
      return new View<TView>(this.theApplication, this.uiDispatcher, newWindow, typeof(TView).Name);
    }

    private readonly ITheApplication theApplication;

    private readonly IUiDispatcher uiDispatcher;
  }
}
