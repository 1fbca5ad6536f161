/*
 * Describes one table column by its id, display name, description, options and the type of its
 * values.
 */
using System;

namespace LanviTix.Properties.Editors.Table.Data
{
    public interface ITableColumnData
    {
        string Description { get; }
        string DisplayName { get; }
        string Id { get; }
        TableColumnOptions Options { get; }
        Type ValueType { get; }
    }
}
