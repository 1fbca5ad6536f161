/*
 * Top of a menu tree, either a normal or a context menu. Elements are found by a path split with a
 * separator the caller supplies.
 */
using System.Collections.Generic;

namespace BelneVel.Common.ApplicationServices.Menu {
  public interface IMenuRoot : IDisplayElement {
    bool IsContextMenu { get; }

    IList<IMenuElement> RootElements { get; }

    void UpdateState();

    bool TryGetChildByPath(string elementPath, string seperator, out IMenuElement element);
  }
}
