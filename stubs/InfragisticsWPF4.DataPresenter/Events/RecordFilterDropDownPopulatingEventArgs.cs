// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter.Events
{
    /// <summary>The filter drop down of a field is being filled.</summary>
    public partial class RecordFilterDropDownPopulatingEventArgs : EventArgs
    {
        public RecordFilterDropDownPopulatingEventArgs(Field field, List<FilterDropDownItem> dropDownItems)
        {
            this.Field = field;
            this.DropDownItems = dropDownItems;
        }

        public Field Field { get; }

        public List<FilterDropDownItem> DropDownItems { get; }

        /// <summary>Whether the drop-down lists the distinct values of the field (on by default).</summary>
        public bool IncludeUniqueValues { get; set; } = true;
    }
}
