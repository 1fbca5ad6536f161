/*
 * Holds per-column display options: whether the column is shown, and an optional width that stays
 * null until one is assigned. Each set raises a change notification.
 */
using LanviTix.Utils.Notifications;
using System.Windows;

namespace LanviTix.Properties.Editors.Table.Data
{
   public class TableColumnOptions : NotifyPropertyChanged
   {
      #region	Fields
      /// <summary>
      /// Columns start out visible.
      /// </summary>
      private bool isVisible = true;
      private GridLength? width;
      #endregion

      #region Properties

      public bool IsVisible
      {
         get => isVisible;
         set
         {
            isVisible = value;
            FirePropertyChanged(() => IsVisible);
         }
      }

      public GridLength? Width
      {
         get => width;
         set
         {
            width = value;
            FirePropertyChanged(() => Width);
         }
      }
      #endregion
   }
}
