/*
 * Describes one table column with its id, display name, description, value type and display
 * options, and raises a change notification on every set so that bound views refresh.
 */
using LanviTix.Utils.Notifications;
using LanviTix.Properties.Editors.Table.Data;
using System;

namespace LanviTix.Properties.Editors.Table.Data
{
   public class TableColumnData : NotifyPropertyChanged, ITableColumnData
   {
      #region	Fields
      private string description;
      private string displayName;
      private string id;
      private TableColumnOptions options;
      private Type valueType;
      #endregion

      #region Properties

      public TableColumnOptions Options
      {
         // A null field is replaced by a new default instance on read, so this getter never
         // returns null, even after Options has been set to null.
         get => options ?? (options = new TableColumnOptions());
         set
         {
            options = value;
            FirePropertyChanged(() => Options);
         }
      }

      public string Description
      {
         get => description;
         set
         {
            description = value;
            FirePropertyChanged(() => Description);
         }
      }

      public string DisplayName
      {
         get => displayName;
         set
         {
            displayName = value;
            FirePropertyChanged(() => DisplayName);
         }
      }

      public string Id
      {
         get => id;
         set
         {
            id = value;
            FirePropertyChanged(() => Id);
         }
      }

      public Type ValueType
      {
         get => valueType;
         set
         {
            valueType = value;
            FirePropertyChanged(() => ValueType);
         }
      }
      #endregion
   }
}
