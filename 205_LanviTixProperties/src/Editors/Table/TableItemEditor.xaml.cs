/*
 * Edits a table-valued property in a tree grid. Load wraps the first selected object's ITableData
 * in a TableViewModel and makes it the DataContext, and Close disposes that view model. The filter
 * drop-down of a column is built in two steps. The Populating event records how many built-in
 * entries the grid supplied. The Populated event then trims every entry after those and appends
 * one entry per distinct display text found in that field across the whole row tree. A wheel
 * handler sends mouse-wheel input to the grid's own scroll viewer while its vertical scroll bar is
 * visible.
 */
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using LanviTix.Properties.Editors.Table.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LanviTix.Properties.Editors.Table
{
   /// <summary>
   /// Interaction logic for TableItemEditor.xaml
   /// </summary>
   public partial class TableItemEditor : IPropertyItemEditor
   {
      #region Fields
      /// <summary>
      /// Set in the Populating handler and read in the Populated handler, so Populating must fire
      /// first for the trim to keep exactly the built-in entries.
      /// </summary>
      private int numberOfDefaultDropDownItems;
      #endregion
      #region Constructor

      public TableItemEditor()
      {
         InitializeComponent();
      }
      #endregion
      #region IPropertyItemEditor Members

      /// <summary>
      /// Only a single selected object is edited.
      /// </summary>
      public bool MultiSelectionSupport => false;

      public void Close()
      {
         // The view model is disposed before the DataContext is cleared, which releases its event
         // subscriptions before bindings let go of it.
         if (DataContext is TableViewModel viewModel)
         {
            viewModel.Dispose();
            DataContext = null;
         }
      }

      public void Load(IPropertyItem propertyItem)
      {
         // Only the first selected object is read. If its value is not ITableData, the DataContext
         // is left as it was.
         if (propertyItem?.SelectedObjects?[0]?.Value is Data.ITableData tableData)
         {
            DataContext = new TableViewModel(propertyItem.Name, tableData);
         }
      }

      #endregion

      #region Methods
      #region Private
      /// <summary>
      /// Walks the rows depth-first and appends an entry for every row holding the field. Entries
      /// are deduplicated by display text with invariant comparison, so the first row wins. For
      /// example, values 1 and "1" both display "1" and yield a single entry whose condition
      /// matches only the value 1.
      /// </summary>
      private void AddDropDownItemsForSpecificField(ICollection<TableRowViewModel> tableRowViewModels,
                                                    string fieldName,
                                                    IList<FilterDropDownItem> filterDropDownItems)
      {
         if (tableRowViewModels == null ||
             tableRowViewModels.Count == 0 ||
             fieldName == null ||
             filterDropDownItems == null)
            return;
         foreach (var tableRowViewModel in tableRowViewModels)
         {
            if (tableRowViewModel.TableFieldsDictionary.ContainsKey(fieldName))
            {
               var propertyDescriptor = tableRowViewModel.TableFieldsDictionary[fieldName];
               var displayText = GetPropertyValueAsString(propertyDescriptor);
               if (!filterDropDownItems.Any(x => x.DisplayText.Equals(displayText,
                                                                      StringComparison.InvariantCulture)))
               {
                  filterDropDownItems.Add(new FilterDropDownItem(new FilterCondition(propertyDescriptor.Value),
                                                                 displayText));
               }
            }
            // Recursion runs even when the parent lacks the field. A null or empty child list
            // stops it at the guard above.
            AddDropDownItemsForSpecificField(tableRowViewModel.TableRowViewModels,
                                             fieldName,
                                             filterDropDownItems);
         }
      }

      /// <summary>
      /// Returns null for a null descriptor. If allowed-values metadata exists, it returns the
      /// display name of the allowed value equal to the current value, or throws when none matches.
      /// Otherwise it returns the value's ToString, or empty text for null.
      /// </summary>
      private string GetPropertyValueAsString(IPropertyDescriptor propertyDescriptor)
      {
         if (propertyDescriptor != null)
         {
            if (PropertyDescriptorMetadata.GetAllowedValues(propertyDescriptor) != null &&
                PropertyDescriptorMetadata.GetAllowedValues(propertyDescriptor).Count > 0)
            {
               var displayName = PropertyDescriptorMetadata.GetAllowedValues(propertyDescriptor)
                                                           .FirstOrDefault(x => x.Value.Equals(propertyDescriptor.Value))
                                                           ?.DisplayName;
               if (displayName == null)
               {
                  throw new ArgumentOutOfRangeException(string.Format("Value '{0}' is not a member of property '{1}'.",
                                                                      propertyDescriptor.Value,
                                                                      propertyDescriptor.Name));
               }
               return displayName;
            }
            // A null Value is shown as empty text.
            return propertyDescriptor.Value?.ToString() ?? string.Empty;
         }
         return null;
      }

      private void OnRecordFilterDropDownPopulated(object sender,
                                                   RecordFilterDropDownPopulatedEventArgs e)
      {
         // Removes everything past the recorded built-in count. For example, with 3 built-in
         // entries and 5 present, it removes 2 starting at index 3.
         e.DropDownItems.RemoveRange(numberOfDefaultDropDownItems,
                                     e.DropDownItems.Count - numberOfDefaultDropDownItems);
         // The field's DataContext is expected to be the TableViewModel that supplies the
         // top-level rows.
         if (e.Field.DataContext is TableViewModel viewModel)
         {
            AddDropDownItemsForSpecificField(viewModel.TableRowViewModels,
                                             e.Field.Name,
                                             e.DropDownItems);
         }
      }

      private void OnRecordFilterDropDownPopulating(object sender,
                                                    RecordFilterDropDownPopulatingEventArgs e)
      {
         numberOfDefaultDropDownItems = e.DropDownItems.Count;
      }

      /// <summary>
      /// When the grid has no visible vertical scroll bar, or the event is already handled, the
      /// wheel event is left to route normally. Otherwise the original event is consumed and a new
      /// MouseWheel event carrying the same device, timestamp and delta is raised directly on the
      /// grid's scroll viewer.
      /// </summary>
      private void XamTreeGrid_OnPreviewMouseWheel(object sender,
                                                   MouseWheelEventArgs e)
      {
         var scrollViewer = xamTreeGrid.ScrollInfo.ScrollOwner;
         if (scrollViewer?.ComputedVerticalScrollBarVisibility != Visibility.Visible ||
             e.Handled)
         {
            return;
         }

         e.Handled = true;
         var wheelArgs = new MouseWheelEventArgs(e.MouseDevice,
                                                 e.Timestamp,
                                                 e.Delta)
         {
            RoutedEvent = MouseWheelEvent,
            Source = sender
         };
         scrollViewer.RaiseEvent(wheelArgs);
      }
      #endregion
      #endregion
      #region Inner Classes
      /// <summary>
      /// Matches a cell that holds an IPropertyDescriptor whose Value equals the chosen value; a
      /// null Value matches only the (empty) entry of a null value.
      /// </summary>
      private class FilterCondition : ICondition
         {
            /// <summary>
            /// The descriptor value taken from the row that produced the drop-down entry.
            /// </summary>
            private readonly object refValue;

            public FilterCondition(object refValue)
            {
               this.refValue = refValue;
            }

            /// <summary>
            /// The copy shares the same reference value.
            /// </summary>
            public object Clone() => new FilterCondition(refValue);

            public bool IsMatch(object value,
                                ConditionEvaluationContext context)
            {
               // The static Equals returns true when both values are null, and otherwise defers to
               // the reference value's own Equals.
               return value is IPropertyDescriptor propertyDescriptor &&
                      Equals(propertyDescriptor.Value, refValue);
            }
         }
      #endregion
   }
}
