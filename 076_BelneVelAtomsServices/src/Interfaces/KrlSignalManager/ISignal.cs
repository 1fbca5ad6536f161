/*
 * A named signal spanning From to To with a settable Scope; change notification comes through
 * INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace BelneVel.AtomsServices.Interfaces.KrlSignalManager
{
  public interface ISignal : INotifyPropertyChanged
  {
    int From { get; set; }

    string Name { get; }

    string Scope { get; set; }

    int To { get; set; }
  }
}
