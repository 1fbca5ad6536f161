using System;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Converters {
   /// <summary>
   /// Converts a <see cref="ModificationItemErrorState"/> into the icon shown for it: the error icon
   /// when an error is set (with or without a warning), the warning icon for a warning alone, and no
   /// image for <see cref="ModificationItemErrorState.None"/>.
   /// </summary>
   public class ErrorStateToImageSourceConverter : IValueConverter {
      public ErrorStateImageIconSize IconSize { get; set; }

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
         if (!(value is ModificationItemErrorState state) || state == ModificationItemErrorState.None) {
            return null;
         }

         Icon icon = state.HasFlag(ModificationItemErrorState.Error) ? SystemIcons.Error : SystemIcons.Warning;
         int size = this.IconSize == ErrorStateImageIconSize.Icon14x14 ? 14 : 16;
         return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(size, size));
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
         return Binding.DoNothing;
      }
   }
}
