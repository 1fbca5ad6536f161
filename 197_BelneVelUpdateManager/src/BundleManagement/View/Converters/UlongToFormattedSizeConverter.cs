/*
 * Formats a byte count as text with a binary unit from B to EB. Zero shows the undefined resource,
 * and a non-ulong value leaves the target unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.UpdateManager.BundleManagement.View.Converters
{
    [ValueConversion(typeof(ulong), typeof(string))]
    public class UlongToFormattedSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ulong size)) return Binding.DoNothing;

            string order;
            double formattedSize;
            if (size >= 1L << 60)
            {
                order = "EB";
                // Each branch shifts by ten bits less than its unit, so the later division by 1024
                // keeps a fractional part.
                formattedSize = size >> 50;
            }
            else if (size >= 1L << 50)
            {
                order = "PB";
                formattedSize = size >> 40;
            }
            else if (size >= 1L << 40)
            {
                order = "TB";
                formattedSize = size >> 30;
            }
            else if (size >= 1L << 30)
            {
                order = "GB";
                formattedSize = size >> 20;
            }
            else if (size >= 1L << 20)
            {
                order = "MB";
                formattedSize = size >> 10;
            }
            else if (size >= 1L << 10)
            {
                order = "KB";
                formattedSize = size;
            }
            else if (size > 0)
            {
                return size.ToString("0 B");
            }
            else
            {
                return CommonResources.UpdateManager_Undefined;
            }

            // 1,572,864 bytes takes the MB branch, shifts to 1536, divides to 1.5 and prints "1.5
            // MB". "0.##" drops trailing zeros, so exactly 1,048,576 bytes prints "1 MB".
            formattedSize /= 1024;
            return formattedSize.ToString("0.## ") + order;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
