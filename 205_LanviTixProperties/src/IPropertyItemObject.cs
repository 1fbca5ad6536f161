namespace LanviTix.Properties
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Binds one selected object to a property item, giving the value, read-only and visibility
    /// flags, texts and metadata as they apply to that object, with change notification.
    /// </summary>
    public interface IPropertyItemObject : INotifyPropertyChanged
    {
        IPropertyItem Item { get; }

        object SelectedObject { get; }

        bool IsReadOnly { get; }

        bool IsVisible { get; }

        object Value { get; set; }

        string Description { get; }

        string DisplayName { get; }

        IDictionary<string, object> Metadata { get; }
    }
}
