/*
 * Base of the process model: the sequence, its processes and their steps each carry an observable
 * list of UI action items and raise property-change notifications.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using TelveVo.UX.Shared;

    public interface IProcessSequenceElement : INotifyPropertyChanged
    {
        ObservableCollection<IActionItem> UiActions { get; }
    }
}
