/*
 * Event arguments that carry one settable object, SelectedObject.
 */
namespace BelneVel.TreeViews.StructureViews
{
  using System;

  public class ItemDoubleClickedEventArgs : EventArgs
  {
    public object SelectedObject { get; set; }
  }
}
