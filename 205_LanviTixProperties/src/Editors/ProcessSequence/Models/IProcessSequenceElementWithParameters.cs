/*
 * Extends a sequence element with identity and display data, shared by processes and steps: an id,
 * a description, a settable display name with flags for whether it is editable and visible, and an
 * observable list of parameters.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
    using System.Collections.ObjectModel;

    public interface IProcessSequenceElementWithParameters : IProcessSequenceElement
    {
        string Description { get; }

        string DisplayName { get; set; }

        bool IsDisplayNameEditable { get; }

        bool IsDisplayNameVisible { get; }

        ObservableCollection<PropertyDescriptor> Parameters { get; }

        string Id { get; }
    }
}
