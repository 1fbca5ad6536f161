/*
 * Answer to an edit check: a CanEdit flag plus a read-only list of error texts.
 */
using System.Collections.ObjectModel;

namespace BelneVel.AtomsServices.Interfaces.KrlSignalManager
{
  public interface ICanEditAnswer
  {
    bool CanEdit { get; }

    ReadOnlyCollection<string> Errors { get; }
  }
}
