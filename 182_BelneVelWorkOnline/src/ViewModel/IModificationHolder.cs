/*
 * Exposes a holder's modifications as a sequence for callers to enumerate.
 */
using System.Collections.Generic;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.ViewModel
{
  public interface IModificationHolder
  {
    IEnumerable<Modification> GetModifications();
  }
}
