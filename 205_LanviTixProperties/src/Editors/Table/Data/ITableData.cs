/*
 * Data behind a table editor: its id, options, column definitions, rows and a selection manager,
 * with property-change notification for bound views.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LanviTix.Utils.Selections;

namespace LanviTix.Properties.Editors.Table.Data
{
    public interface ITableData: INotifyPropertyChanged
    {
        IList<ITableColumnData> Columns { get; }
        string Id { get; }
        TableOptions Options { get; }
        IList<ITableRowData> Rows { get; }
        ISelectionManager SelectionManager { get; }
    }
}
