/*
 * Exposes a process sequence together with a selection manager, and raises property-change
 * notifications, as the data for a process-sequence editor.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Data
{
    using System.ComponentModel;
    using LanviTix.Properties.Editors.ProcessSequence.Models;
    using LanviTix.Utils.Selections;

    public interface IProcessSequenceData : INotifyPropertyChanged
    {
        IProcessSequence ProcessSequence { get; }

        ISelectionManager SelectionManager { get; }
    }
}
