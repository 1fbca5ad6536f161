/*
 * A named source of goto targets: CanProvide reports availability, Provide lists the targets, and
 * Jump receives the chosen one.
 */
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.GoTo
{
  
  public interface IGotoProvider
  {
    string Name { get; }

    bool CanProvide();
    void Jump(IGotoTarget jumpTarget);
    IEnumerable<IGotoTarget> Provide();
  }
}
