/*
 * A named, checkable display filter that raises property change notifications for bound views.
 */
using System.ComponentModel;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data
{
  public interface IDisplayFilter : INotifyPropertyChanged
  {
    string DisplayName { get; set; }

    bool IsChecked { get; set; }
  }
}
