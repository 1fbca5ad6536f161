/*
 * Modification item that can also produce a refactoring change object.
 */
using System.ComponentModel;

using BelneVel.Editors.Common.Refactoring;

namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  public interface IModificationItemWithChange : IModificationItem, INotifyPropertyChanged
  {
    ChangeBase CreateChange();
  }
}
