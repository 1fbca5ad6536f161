/*
 * A menu folder with child elements and optional global state conditions.
 */
using System.Collections.Generic;
using BelneVel.Common.ApplicationServices.GlobalState;

namespace BelneVel.Common.ApplicationServices.Menu {
  public interface IMenuFolder : IMenuElement, IDisplayElement {
    IList<IMenuElement> Children { get; }

    bool HasConditions { get; }

    StateCondition[] Conditions { get; }
  }
}
