/*
 * InvalidateState raises StateChanged through the UI dispatcher. Subscriptions made through the
 * interface go through WeakEventManager, so those listeners are held weakly.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using System;
using System.Windows;

namespace BelneVel.AFApplicationCore.View
{
  public class ViewCommandManager : IViewCommandManager
  {
    public ViewCommandManager([NotNull] IUiDispatcher uiDispatcher)
    {
      this.uiDispatcher = uiDispatcher ?? throw new ArgumentNullException(nameof(uiDispatcher));
    }

    [CanBeNull]
    public event EventHandler<EventArgs> StateChanged;

    /// <summary>
    /// WeakEventManager finds the public StateChanged by this name and subscribes to it, forwarding
    /// each raise to the weakly held handlers.
    /// </summary>
    event EventHandler<EventArgs> IViewCommandManager.StateChanged
    {
      add { WeakEventManager<ViewCommandManager, EventArgs>.AddHandler(this, nameof(this.StateChanged), value); }
      remove { WeakEventManager<ViewCommandManager, EventArgs>.RemoveHandler(this, nameof(this.StateChanged), value); }
    }

    /// <summary>
    /// The raise is handed to uiDispatcher.Invoke, so handlers run wherever that dispatcher runs
    /// its work.
    /// </summary>
    public void InvalidateState()
    {
      this.uiDispatcher.Invoke(
        new Action(() =>
          {
            this.StateChanged?.Invoke(this, EventArgs.Empty);
          }));
    }

    [NotNull]
    private readonly IUiDispatcher uiDispatcher;
  }
}
