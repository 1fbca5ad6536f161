/*
 * Data behind an action bar: a list of action items, with property-change notification so that
 * views can react when it changes.
 */
namespace LanviTix.Properties.Editors.ActionBar.Data
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using TelveVo.UX.Shared;

    public interface IActionBarData : INotifyPropertyChanged
    {
        IList<IActionItem> Actions { get; }
    }
}
