/*
 * Describes one table row: its id, its field descriptors, a field-to-column mapping, child rows
 * that form a sub-tree, and an arbitrary related object. Collections are created lazily on first
 * read, so their getters never return null. Each setter raises a notification for its member even
 * when the value is unchanged.
 */
using System.Collections.Generic;
using LanviTix.Utils.Disposables;

namespace LanviTix.Properties.Editors.Table.Data
{
    /// <inheritdoc />
    public class TableRowData : DisposableNotifyPropertyChanged, ITableRowData
    {
        #region Fields

        private IList<ITableRowData> children;
        private IList<IPropertyDescriptor> fields;
        /// <summary>
        /// Starts as an empty Dictionary on first read and nothing here adds entries, so lookups
        /// find nothing until a caller fills or assigns it.
        /// </summary>
        private IDictionary<string, string> fieldToColumnMapping;
        private string id;
        /// <summary>
        /// Stored and returned as is; nothing in this class reads it.
        /// </summary>
        private object relatedObject;

        #endregion

        #region Properties

        /// <inheritdoc />
        public IList<ITableRowData> Children
        {
            // Each child is itself an ITableRowData, so rows can nest to any depth, and an empty
            // list means the row has no children.
            get => this.children ?? (this.children = new List<ITableRowData>());
            set
            {
                this.children = value;
                FirePropertyChanged(() => this.Children);
            }
        }

        /// <inheritdoc />
        public IList<IPropertyDescriptor> Fields
        {
            get => this.fields ?? (this.fields = new List<IPropertyDescriptor>());
            set
            {
                this.fields = value;
                FirePropertyChanged(() => this.Fields);
            }
        }

        /// <inheritdoc />
        public IDictionary<string, string> FieldToColumnMapping
        {
            get => this.fieldToColumnMapping ?? (this.fieldToColumnMapping = new Dictionary<string, string>());
            set
            {
                this.fieldToColumnMapping = value;
                FirePropertyChanged(() => this.FieldToColumnMapping);
            }
        }

        /// <inheritdoc />
        public string Id
        {
            get => this.id;
            set
            {
                this.id = value;
                FirePropertyChanged(() => this.Id);
            }
        }

        /// <inheritdoc />
        public object RelatedObject
        {
            get => this.relatedObject;
            set
            {
                this.relatedObject = value;
                FirePropertyChanged(() => this.RelatedObject);
            }
        }

        #endregion
    }
}
