/*
 * A menu entry that may be a folder, with an enabled state and a parent.
 */
namespace BelneVel.Common.ApplicationServices.Menu {
  public interface IMenuElement : IDisplayElement {
    bool IsEnabled { get; }

    bool IsFolder { get; }

    IDisplayElement Parent { get; }
  }
}
