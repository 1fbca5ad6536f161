/*
 * Debug view that can be opened and refreshed, and raises an event when it opens or closes.
 */
using System;

namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
  public interface ITeachDebugViewModel
  {
    void Open();

    void Refresh();

    event EventHandler<EventArgs> OnOpenOrClosed;
  }
}
