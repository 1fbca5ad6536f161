/*
 * A property item gathers one property across a selection: the shared descriptor data, the editor
 * type chosen for it, the environment, its lock reasons, and a read-only list of
 * IPropertyItemObject entries that each tie the item to one selected object and its value.
 */
namespace LanviTix.Properties
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using LanviTix.Properties.Editors;

    public interface IPropertyItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with plain EventArgs when the metadata changes.
        /// </summary>
        event EventHandler MetadataChanged;

        /// <summary>
        /// Raised with PropertyItemObjectValueChangedEventArgs when an object value changes.
        /// </summary>
        event EventHandler<PropertyItemObjectValueChangedEventArgs> ObjectValueChanged;

        string Category { get; }

        string Description { get; }

        string DisplayName { get; }

        Type EditorType { get; }

        IPropertyGridEnvironment Environment { get; }

        string Group { get; }

        bool IsReadOnly { get; }

        bool IsVisible { get; }

        IReadOnlyList<string> LockReasons { get; }

        string Name { get; }

        Type PropertyType { get; }

        IReadOnlyList<IPropertyItemObject> SelectedObjects { get; }
    }

}
