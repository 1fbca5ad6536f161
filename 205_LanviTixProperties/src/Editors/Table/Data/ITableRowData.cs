using System.Collections.Generic;
using System.ComponentModel;

namespace LanviTix.Properties.Editors.Table.Data
{
    public interface ITableRowData: INotifyPropertyChanged
    {
        /// <summary>
        /// Has the same type as its parent, so rows form a tree of any depth.
        /// </summary>
        IList<ITableRowData> Children { get; }
        IList<IPropertyDescriptor> Fields { get; }
        /// <summary>
        /// Maps the field property name to the column id.
        /// If left empty the property is expected to have the same name as the column id.
        /// </summary>
        IDictionary<string, string> FieldToColumnMapping { get; }
        string Id { get; }
        /// <summary>
        /// Typed as object; callers cast it to what they expect.
        /// </summary>
        object RelatedObject { get; }
    }
}
