/*
 * Base contract for one editable configuration parameter. It holds a string CurrentValue and
 * default, display texts, a unit, an error state through IDataErrorInfo, and a changed flag.
 * ValueChanged and property notifications inform listeners. ToDefault resets the value, and
 * UpdateParameters reloads values or resets changes as its flags say.
 */
using System;
using System.ComponentModel;

namespace BelneVel.Interfaces.Safety
{
    public interface IValueData : INotifyPropertyChanged, IDataErrorInfo
    {
        event EventHandler<EventArgs> ValueChanged;

        string CurrentValue { get; set; }
        string DefaultValueString { get; }
        string Description { get; }
        string GroupDescription { get; }
        string GroupLabel { get; }
        bool HasError { get; }
        string Id { get; }
        string Label { get; }
        string ParentName { get; }
        string Unit { get; }
        bool ValueHasChanged { get; }

        void ToDefault();
        void UpdateParameters(bool reloadValues, bool resetChanges);
    }
}
