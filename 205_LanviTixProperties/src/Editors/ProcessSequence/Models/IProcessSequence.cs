/*
 * A sequence element that holds an observable list of processes, each of which in turn holds
 * steps.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
    using System.Collections.ObjectModel;

    public interface IProcessSequence : IProcessSequenceElement
    {
        ObservableCollection<IProcess> Processes { get; }
    }
}
