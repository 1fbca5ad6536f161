/*
 * Extends the Infragistics tree grid so its columns are rebuilt from a bound list of column
 * descriptions, each becoming a template field that reads its cell from the row view model's field
 * dictionary by column id. A full rebuild runs when the field layout is initialized, when
 * TableColumns or TreeColumn changes, and when an observable column collection raises
 * CollectionChanged. Between rebuilds, PropertyChanged events from columns and their options only
 * refresh the visibility and width of matching fields. The observed-columns dictionary records
 * which options object each column had when it was subscribed, so the handler can later be removed
 * from that exact object. Visible records and cells are also given automation ids, and editing is
 * cancelled for read-only descriptors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using LanviTix.Properties.Editors.Table.Data;
using LanviTix.Properties.Editors.Table.ViewModels;
using LanviTix.Utils.Images;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors.Table.Controls
{
    /// <inheritdoc />
    internal class ExtendedXamTreeGrid : XamTreeGrid
    {
        /// <summary> Dependency property for <see cref="TableColumns"/>. </summary>
        public static readonly DependencyProperty TableColumnsProperty = DependencyProperty.Register(
            nameof(TableColumns),
            typeof(IList<ITableColumnData>),
            typeof(ExtendedXamTreeGrid),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnTableColumnsDependencyPropertyChanged));

        /// <summary> Dependency property for <see cref="TreeColumn"/>. </summary>
        public static readonly DependencyProperty TreeColumnProperty = DependencyProperty.Register(
            nameof(TreeColumn),
            typeof(string),
            typeof(ExtendedXamTreeGrid),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnTableColumnsDependencyPropertyChanged));

        /// <summary>
        /// Name of a hidden, unbound field that is made the tree field when no TreeColumn is given,
        /// so the tree expander does not sit on a shown column.
        /// </summary>
        private static readonly string DummyTreeFieldName = "DummyTreeField";

        /// <summary>
        /// Maps each subscribed column to the Options object it held at subscription time; once a
        /// column's Options is replaced, column.Options already returns the new object, so this
        /// stored value is the only way to reach the old one and remove its handler.
        /// </summary>
        private readonly IDictionary<ITableColumnData, TableColumnOptions> observedTableColumnsAndOptions =
            new Dictionary<ITableColumnData, TableColumnOptions>();

        /// <summary>
        /// Collection that currently has OnTableColumnsCollectionChanged attached, kept so the
        /// handler can be removed after TableColumns is assigned another collection.
        /// </summary>
        private ObservableCollection<ITableColumnData> observedTableColumnsCollection;

        public ExtendedXamTreeGrid()
        {
            // Lets columns be built for each layout the grid creates, not only when TableColumns
            // is set.
            this.FieldLayoutInitialized += OnFieldLayoutInitialized;
            this.CellsInViewChanged += OnCellsInViewChanged;
        }

        public IList<ITableColumnData> TableColumns
        {
            get => (IList<ITableColumnData>)this.GetValue(TableColumnsProperty);
            set => this.SetValue(TableColumnsProperty, value);
        }
        
        /// <summary> Column id to use as tree column. Leave unset or set to null for no explicit tree column. </summary>
        public string TreeColumn
        {
            get => (string)this.GetValue(TreeColumnProperty);
            set => this.SetValue(TreeColumnProperty, value);
        }

        /// <inheritdoc />
        protected override void OnEditModeStarting(EditModeStartingEventArgs args)
        {
            // Null-conditional access means cells whose value is not a descriptor, or a missing
            // cell, edit normally; only read-only descriptors are blocked.
            if (args?.Cell?.Value is IPropertyDescriptor descriptor && descriptor.IsReadOnly)
            {
                args.Cancel = true;
            }

            base.OnEditModeStarting(args);
        }

        // Handles column visibility
        private static Visibility GetVisibility(ITableColumnData column)
        {
            // Comparing with false treats a null Options, or a null visibility flag, as visible.
            if (column.Options?.IsVisible == false)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// Shared by both dependency properties: the handler is removed from the old collection
        /// before the rebuild and added to the new value afterwards, so at most one collection is
        /// observed at a time.
        /// </summary>
        private static void OnTableColumnsDependencyPropertyChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is ExtendedXamTreeGrid control)
            {
                control.UnsubscribeTableColumnsCollectionChanges();
                control.ModifyColumns(control.DefaultFieldLayout.Fields);
                control.SubscribeTableColumnsCollectionChanges();
            }
        }

        private bool GetRecordFilteringAllowedFlag(ITableColumnData column)
        {
            // Filtering needs the grid-wide setting to be exactly true (null counts as off) and a
            // value type other than action items or images, e.g. a string column in a grid with
            // filtering on gets a filter, an ImageSource column never does.
            return this.FieldSettings.AllowRecordFiltering == true &&
                   column.ValueType != typeof(IActionItem) &&
                   column.ValueType != typeof(ImageSource) &&
                   column.ValueType != typeof(ImagePath);
        }

        private FieldLength? GetWidth(ITableColumnData column)
        {
            // Maps WPF grid lengths onto field lengths, e.g. 120 pixels becomes FieldLength(120,
            // Pixel) and 2* becomes FieldLength(2, Star).
            if (column.Options?.Width is GridLength gridLength)
            {
                if (gridLength == GridLength.Auto)
                {
                    return FieldLength.Auto;
                }
                else if (gridLength.GridUnitType == GridUnitType.Pixel)
                {
                    return new FieldLength(gridLength.Value, FieldLengthUnitType.Pixel);
                }
                else if (gridLength.GridUnitType == GridUnitType.Star)
                {
                    return new FieldLength(gridLength.Value, FieldLengthUnitType.Star);
                }
                else
                {
                    return new FieldLength(gridLength.Value, FieldLengthUnitType.Auto);
                }
            }

            // Null leaves the field's width at the grid's default when a column sets no width.
            return null;
        }

        // Modifies treeView columns
        private void ModifyColumns(FieldCollection fields)
        {
            // Without column data the existing fields are left untouched and no handlers are
            // attached.
            if (this.TableColumns is null)
            {
                return;
            }

            // Handlers are dropped first because the tracking dictionary is refilled from the
            // current TableColumns below.
            UnsubscribeTableColumnChanges();
            // Removes every field except the one named TableRowViewModels, one per pass, until
            // only that field remains.
            while (fields.Any(x => x.Name != "TableRowViewModels"))
            {
                fields.Remove(fields.FirstOrDefault(x => x.Name != "TableRowViewModels"));
            }

            // One display selector and one edit selector are shared by all the fields built below.
            CustomTemplateSelector displayTemplateSelector = new CustomTemplateSelector(false);
            CustomTemplateSelector editTemplateSelector = new CustomTemplateSelector(true);

            foreach (var column in this.TableColumns)
            {
                TemplateField field = new TemplateField();
                field.Name = column.Id;
                field.Visibility = GetVisibility(column);
                field.Label = column.DisplayName;
                field.ToolTip = column.Description;
                field.Width = GetWidth(column);
                field.BindingType = BindingType.UseAlternateBinding;
                // For a column with id Name the path is TableFieldsDictionary[Name], so each cell
                // shows the row view model's dictionary entry for that column id.
                field.AlternateBinding = new Binding($"{nameof(TableRowViewModel.TableFieldsDictionary)}[{column.Id}]");

                #region PropertyDescriptor related configuration

                field.DisplayTemplateSelector = displayTemplateSelector;
                field.EditTemplateSelector = editTemplateSelector;

                #endregion

                field.AllowRecordFiltering = GetRecordFilteringAllowedFlag(column);
                fields.Add(field);
            }

            // A non-blank TreeColumn names an existing field; otherwise the collapsed dummy field
            // is added and used as the tree field.
            if (!string.IsNullOrWhiteSpace(this.TreeColumn))
            {
                this.ViewSettings.TreeFieldName = this.TreeColumn;
            }
            else
            {
                var dummyTreeField = new TemplateField();
                dummyTreeField.Name = DummyTreeFieldName;
                dummyTreeField.Visibility = Visibility.Collapsed;
                dummyTreeField.BindingType = BindingType.Unbound; // Has no actual cell representation
                fields.Add(dummyTreeField);

                this.ViewSettings.TreeFieldName = DummyTreeFieldName;
            }

            // Subscribing after the fields exist means later option changes find the fields to
            // update.
            SubscribeTableColumnChanges();
        }

        private void OnCellsInViewChanged(object sender, CellsInViewChangedEventArgs e)
        {
            // Flattens the records of every group of cells in view before assigning automation
            // ids.
            SetAutomationIdForRecordsAndCells(e.CurrentCellsInView.SelectMany(x => x.Records));
        }

        private void OnFieldLayoutInitialized(object sender, FieldLayoutInitializedEventArgs e)
        {
            FieldCollection fields = e.FieldLayout.Fields;
            // Uses the layout from the event rather than DefaultFieldLayout, so the layout being
            // initialized is the one that gets rebuilt.
            ModifyColumns(fields);
        }

        private void OnTableColumnDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is ITableColumnData column))
            {
                return;
            }

            // Only a replaced Options object on a tracked column is handled; other column property
            // changes are ignored.
            if (e.PropertyName == nameof(column.Options) && this.observedTableColumnsAndOptions.ContainsKey(column))
            {
                // Events subscription management
                TableColumnOptions oldOptions = this.observedTableColumnsAndOptions[column];
                // The old options come from the dictionary, since column.Options already holds the
                // new object.
                if (oldOptions != null)
                {
                    oldOptions.PropertyChanged -= OnTableColumnOptionsPropertyChanged;
                }

                // Updating column
                UpdateColumn(column);

                // Events subscription management
                this.observedTableColumnsAndOptions[column] = column.Options;
                // The new options are stored and subscribed so later changes inside them reach
                // OnTableColumnOptionsPropertyChanged.
                if (column.Options != null)
                {
                    column.Options.PropertyChanged += OnTableColumnOptionsPropertyChanged;
                }
            }
        }

        private void OnTableColumnOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is TableColumnOptions options))
            {
                return;
            }

            // One options object may be shared by several columns, so every column that holds it
            // is updated.
            foreach (ITableColumnData column in this.observedTableColumnsAndOptions.Keys.Where(x => x.Options == options)
            )
            {
                UpdateColumn(column);
            }
        }

        private void OnTableColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove, replace or reset triggers a full rebuild of the default layout's
            // fields.
            ModifyColumns(this.DefaultFieldLayout.Fields);
        }

        /// <summary>
        /// Only records that currently have a RecordPresenter get ids: the row uses the
        /// TableRowViewModel id and each cell uses its field name, which is the column id.
        /// </summary>
        private void SetAutomationIdForRecordsAndCells(IEnumerable<DataRecord> dataRecords)
        {
            if (dataRecords == null)
            {
                return;
            }

            foreach (DataRecord dataRecord in dataRecords)
            {
                RecordPresenter recordPresenter = RecordPresenter.FromRecord(dataRecord);
                if (recordPresenter != null)
                {
                    if (dataRecord.DataItem is TableRowViewModel tableRowViewModel)
                    {
                        AutomationProperties.SetAutomationId(recordPresenter, tableRowViewModel.Id);
                    }

                    foreach (Cell cell in dataRecord.Cells)
                    {
                        CellValuePresenter cellValuePresenter = CellValuePresenter.FromCell(cell);
                        if (cellValuePresenter != null)
                        {
                            AutomationProperties.SetAutomationId(cellValuePresenter, cell.Field.Name);
                        }
                    }
                }
            }
        }

        private void SubscribeTableColumnChanges()
        {
            foreach (ITableColumnData column in this.TableColumns)
            {
                // Stores the options held now, so a later replacement can be unsubscribed from the
                // right object.
                this.observedTableColumnsAndOptions[column] = column.Options;

                // Column change
                if (column is INotifyPropertyChanged notifyDataColumn)
                {
                    notifyDataColumn.PropertyChanged += OnTableColumnDataPropertyChanged;
                }

                // Options change
                if (column.Options is INotifyPropertyChanged notifyOptions)
                {
                    notifyOptions.PropertyChanged += OnTableColumnOptionsPropertyChanged;
                }
            }
        }

        private void SubscribeTableColumnsCollectionChanges()
        {
            // Only an ObservableCollection is tracked; edits to any other list take effect only
            // when TableColumns is assigned again.
            if (this.TableColumns is ObservableCollection<ITableColumnData> observableCollection)
            {
                observableCollection.CollectionChanged += OnTableColumnsCollectionChanged;
                this.observedTableColumnsCollection = observableCollection;
            }
        }

        private void UnsubscribeTableColumnChanges()
        {
            // Removes the handlers from each tracked column and from the options object that
            // column currently holds.
            foreach (var observedTableColumn in this.observedTableColumnsAndOptions)
            {
                // Column changed
                if (observedTableColumn.Key is INotifyPropertyChanged notifyColumn)
                {
                    notifyColumn.PropertyChanged -= OnTableColumnDataPropertyChanged;
                }

                // Options changed
                if (observedTableColumn.Key.Options is INotifyPropertyChanged notifyOptions)
                {
                    notifyOptions.PropertyChanged -= OnTableColumnOptionsPropertyChanged;
                }
            }

            // Emptied so the next subscription pass starts from the current TableColumns only.
            this.observedTableColumnsAndOptions.Clear();
        }

        private void UnsubscribeTableColumnsCollectionChanges()
        {
            if (this.observedTableColumnsCollection != null)
            {
                this.observedTableColumnsCollection.CollectionChanged -= OnTableColumnsCollectionChanged;
            }
        }

        private void UpdateColumn(ITableColumnData column)
        {
            // Searches every field layout, matching field name to column id; only visibility and
            // width are refreshed here, while label, tooltip and filtering change only through a
            // full rebuild.
            foreach (var fieldLayout in this.FieldLayouts)
            {
                foreach (var field in fieldLayout.Fields)
                {
                    if (field.Name == column.Id)
                    {
                        field.Visibility = GetVisibility(column);
                        field.Width = GetWidth(column);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the descriptor display or edit template by resource key, looked up from the cell's
        /// TemplateEditor; it returns null when the container has no template editor or the
        /// resource is missing.
        /// </summary>
        private sealed class CustomTemplateSelector : DataTemplateSelector
        {
            private readonly bool isEditMode;

            public CustomTemplateSelector(bool isEditMode)
            {
                this.isEditMode = isEditMode;
            }

            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                if (Infragistics.Windows.Editors.TemplateEditor.GetEditor(container) is
                    Infragistics.Windows.Editors.TemplateEditor templateEditor)
                {
                    return GetPropertyDescriptorViewTemplate(templateEditor);
                }

                return null;
            }

            private DataTemplate GetPropertyDescriptorViewTemplate(
                Infragistics.Windows.Editors.TemplateEditor editor)
            {
                return this.isEditMode
                    ? GetTemplate(editor, "TablePropertyDescriptorViewCellEditDataTemplate")
                    : GetTemplate(editor, "TablePropertyDescriptorViewCellDataTemplate");
            }

            private DataTemplate GetTemplate(
                Infragistics.Windows.Editors.TemplateEditor editor,
                string key)
            {
                // A missing key, or a resource that is not a DataTemplate, yields null.
                return editor.TryFindResource(key) as DataTemplate;
            }
        }
    }
}
