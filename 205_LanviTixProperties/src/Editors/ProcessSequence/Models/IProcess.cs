/*
 * A process is a parameterised sequence element that owns an observable list of steps.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
    using System.Collections.ObjectModel;

    public interface IProcess : IProcessSequenceElementWithParameters
    {
        ObservableCollection<IStep> Steps { get; }
    }
}
