/*
 * Event arguments that carry only whether a refresh is running.
 */
namespace BelneVel.TreeViews.StructureViews
{
  using System;

  public class TreeRefreshStateChangedEventArgs : EventArgs
  {
    public bool IsRefreshing { get; set; }
  }
}
