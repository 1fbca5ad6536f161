using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore.Conversion;

namespace LanviTix.Programming.Ui.Converters
{
    /// <summary>
    /// This <see cref="IValueConverter"/> is implemented to support the conversion of bit representations of the format 'B10011001' to
    /// a mulit-line tooltip which can be assigned to value text boxes.
    /// </summary>
    /// <seealso cref="IValueConverter" />
    public class StatusTooltipConverter : IValueConverter
    {
        /// <inheritdoc cref="IValueConverter.Convert(object,Type,object,CultureInfo)" />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null input gives a null tooltip. A non-string or non-digit value gives an empty
            // string instead.
            if (value == null)
                return null;

            var tooltip = new StringBuilder();

            string strValue = value as string;
            // No leading 'B' is trimmed here, so "B101" yields an empty tooltip. The value must
            // already be plain digits that fit a byte.
            if (string.IsNullOrWhiteSpace(strValue) || strValue.Any(c => c != '0' && c != '1') || strValue.TrimStart('0').Length > 8)
                return string.Empty;

            // Interpret the status in order of the protocol
            StatusByte statusByte = new StatusByte(System.Convert.ToByte(strValue, 2));

            // Bit 0
            tooltip.Append(Resources.StatusBit0Description + ": ");
            // Each line shows the raw bit followed by its meaning. Only bits 0 to 2 are described;
            // higher bits do not appear in the tooltip.
            tooltip.AppendLine(statusByte.WristAxesIntersectionFlag
                ? $"1 ({Resources.StatusBit0Overhead})"
                : $"0 ({Resources.StatusBit0Basic})");

            // Bit 1
            tooltip.Append(Resources.StatusBit1Description + ": ");
            // The boundaries differ on purpose per axis. A3 at exactly 0° reads 1, while A5 at
            // exactly 0° reads 0.
            tooltip.AppendLine(statusByte.PositionA3Flag ? "1 (A3 ≥ 0°)" : "0 (A3 < 0°)");

            // Bit 2
            tooltip.Append(Resources.StatusBit2Description + ": ");
            tooltip.AppendLine(statusByte.PositionA5Flag ? "1 (A5 > 0°)" : "0 (A5 ≤ 0°)");

            return tooltip.ToString();
        }

        /// <inheritdoc cref="IValueConverter.ConvertBack(object,Type,object,CultureInfo)" />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Back converting is not supported.");
        }
    }
}
