/*
 * Wraps one ITableRowData as a tree node. It keeps a dictionary of the row's field descriptors
 * keyed by column name, and a child collection kept in step with the row's Children through a
 * SynchronizingObservableCollection. It listens to the row's PropertyChanged event and, when the
 * fields list can notify, to its collection changes, rebuilding the dictionary or the children as
 * needed. Disposal first disposes the child rows, then drops the subscriptions and collections.
 */
using LanviTix.Properties.Editors.Table.Data;
using LanviTix.Utils.Disposables;
using LanviTix.Utils.Collections;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace LanviTix.Properties.Editors.Table.ViewModels
{
   internal class TableRowViewModel : DisposableNotifyPropertyChanged
   {
      #region	Fields
      private ObservableCollection<TableRowViewModel> childTableRowViewModels;
      /// <summary>
      /// The fields list the dictionary was last built from, kept so its change handler can be
      /// detached when the list is replaced.
      /// </summary>
      private IList<IPropertyDescriptor> tableFields;
      private IDictionary<string, IPropertyDescriptor> tableFieldsDictionary;
      private readonly ITableRowData tableRowData; 
      #endregion
      #region	Constructors

      /// <summary>
      /// The fields dictionary is built before the children, and subscriptions are added last, once
      /// both exist.
      /// </summary>
      public TableRowViewModel(ITableRowData tableRowData)
      {
         if (tableRowData == null)
         {
            throw new ArgumentNullException(nameof(tableRowData));
         }

         if (tableRowData.Fields == null)
         {
            throw new ArgumentNullException("tableRowData.Fields");
         }        

         this.tableRowData = tableRowData;

         CreateTableFieldsDictionary();
         CreateChildTableRowViewModels();
         Subscribe();
      }
      #endregion
      #region	Properties

      /// <summary>
      /// Falls back to the class name when the data has no id.
      /// </summary>
      public string Id => tableRowData.Id ?? GetType().Name;

      public object RelatedObject => tableRowData.RelatedObject;

      public IDictionary<string, IPropertyDescriptor> TableFieldsDictionary
      {
         get => tableFieldsDictionary;
         set
         {
            tableFieldsDictionary = value;
            FirePropertyChanged(() => TableFieldsDictionary);
         }
      }

      public ObservableCollection<TableRowViewModel> TableRowViewModels
      {
         get => childTableRowViewModels;
         set
         {
            childTableRowViewModels = value;
            FirePropertyChanged(() => TableRowViewModels);
         }
      }
      #endregion

      #region Methods

      /// <summary>
      /// First checks the direct children, then searches each child's subtree in order. Returns
      /// null if nothing matches. A child whose RelatedObject is null never matches.
      /// </summary>
      internal TableRowViewModel GetChildTableRowViewModel(object relatedObject)
      {
         var child = TableRowViewModels.FirstOrDefault(x => x.RelatedObject?.Equals(relatedObject) ?? false);
         if (child != null)
         {
            return child;
         }

         foreach (var tableRowViewModel in TableRowViewModels)
         {
            child = tableRowViewModel.GetChildTableRowViewModel(relatedObject);
            if (child != null)
            {
               return child;
            }
         }
         return null;
      }

      #region Protected
      /// <summary>
      /// Child rows are disposed before the base cleanup runs.
      /// </summary>
      protected override void DisposeManagedResources()
      {
         DisposeChildTableRows();

         base.DisposeManagedResources();
      }

      protected override void DisposeUnmanagedResources()
      {
         // Handlers are detached before the collections are cleared, so a late notification cannot
         // rebuild them.
         Unsubscribe();

         TableRowViewModels = null;
         TableFieldsDictionary = null;

         base.DisposeUnmanagedResources();
      }
      #endregion
      #region Private

      private TableRowViewModel CreateChildTableRowViewModel(ITableRowData row)
      {
         return new TableRowViewModel(row);
      }

      /// <summary>
      /// Any previous children are disposed before a new synchronized collection is built from the
      /// row's Children, with one TableRowViewModel created per item.
      /// </summary>
      private void CreateChildTableRowViewModels()
      {
         DisposeChildTableRows();

         TableRowViewModels = new SynchronizingObservableCollection<TableRowViewModel, ITableRowData>(tableRowData?.Children,
                                                                                                      CreateChildTableRowViewModel,
                                                                                                      true);
      }

      /// <summary>
      /// Rebuilds the dictionary in place, moving the change handler from the old fields list to
      /// the current one. A field's name is replaced by its mapped column name when
      /// FieldToColumnMapping has it. For example, field "len" mapped to "Length" is stored under
      /// "Length". If two fields map to the same key, the later one overwrites the earlier.
      /// </summary>
      private void CreateTableFieldsDictionary()
      {
         if (TableFieldsDictionary == null)
         {
            TableFieldsDictionary = new Dictionary<string, IPropertyDescriptor>();
         }
         else
         {
            TableFieldsDictionary.Clear();
         }
         if (tableFields is INotifyCollectionChanged oldFieldsCollection)
         {
            oldFieldsCollection.CollectionChanged -= OnFieldsCollectionChanged;
         }
         tableFields = tableRowData.Fields;

         if (tableFields == null)
         {
            return;
         }

         foreach (var field in tableFields)
         {
            string columnName = field.Name;
            if (tableRowData.FieldToColumnMapping?.ContainsKey(field.Name) ?? false)
            {
               columnName = tableRowData.FieldToColumnMapping[field.Name];
            }

            TableFieldsDictionary[columnName] = field;
         }

         if (tableFields is INotifyCollectionChanged newFieldsCollection)
         {
            newFieldsCollection.CollectionChanged += OnFieldsCollectionChanged;
         }
         // Raised explicitly because clearing and refilling the existing dictionary bypasses the
         // setter.
         FirePropertyChanged(() => TableFieldsDictionary);
      }

      /// <summary>
      /// Each child is disposed, then the collection itself if it is disposable.
      /// </summary>
      private void DisposeChildTableRows()
      {
         if (TableRowViewModels == null)
         {
            return;
         }

         foreach (var tableRow in TableRowViewModels)
         {
            tableRow.Dispose();
         }
         (TableRowViewModels as IDisposable)?.Dispose();
         TableRowViewModels = null;
      }

      /// <summary>
      /// Any change to the fields list rebuilds the whole dictionary.
      /// </summary>
      private void OnFieldsCollectionChanged(object sender,
                                             EventArgs e)
      {
         CreateTableFieldsDictionary();
      }

      private void OnTableRowDataPropertyChanged(object sender,
                                                 PropertyChangedEventArgs e)
      {
         // Changes to other row properties are ignored.
         if (e.PropertyName == nameof(ITableRowData.Fields))
         {
            CreateTableFieldsDictionary();
         }
         else if (e.PropertyName == nameof(ITableRowData.Children))
         {
            CreateChildTableRowViewModels();
         }
      }

      private void Subscribe()
      {
         if (tableRowData != null)
         {
            tableRowData.PropertyChanged += OnTableRowDataPropertyChanged;
         }
      }

      private void Unsubscribe()
      {
         if (tableRowData != null)
         {
            tableRowData.PropertyChanged -= OnTableRowDataPropertyChanged;
         }
         if (tableFields is INotifyCollectionChanged fieldsIndicateCollection)
         {
            fieldsIndicateCollection.CollectionChanged -= OnFieldsCollectionChanged;
         }
      }
      #endregion
      #endregion
   }
}
