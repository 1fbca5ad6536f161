/*
 * A step is a parameterised sequence element held in a process, owning observable lists of actions
 * and of conditions.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
    using System.Collections.ObjectModel;

    public interface IStep : IProcessSequenceElementWithParameters
    {
        ObservableCollection<IAction> Actions { get; }

        ObservableCollection<ICondition> Conditions { get; }
    }
}
