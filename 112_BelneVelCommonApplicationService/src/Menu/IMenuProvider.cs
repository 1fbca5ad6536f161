/*
 * Registry of menu roots indexed by system name, with an existence check and a change event.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Common.ApplicationServices.Menu {
  public interface IMenuProvider {
    IMenuRoot this[string systemName] { get; }

    IEnumerable<IMenuRoot> Menus { get; }

    bool IsMenuDefined(string systemName);

    event EventHandler<EventArgs> MenusChanged;
  }
}
