/*
 * A clickable menu entry carrying its check state, the command call to run, and its full element
 * ID path.
 */
using BelneVel.Common.ApplicationServices.Commands;

namespace BelneVel.Common.ApplicationServices.Menu {
  public interface IMenuItem : IMenuElement, IDisplayElement {
    bool IsChecked { get; }

    CommandCall CommandCall { get; }

    string FullElementIdPath { get; }
  }
}
