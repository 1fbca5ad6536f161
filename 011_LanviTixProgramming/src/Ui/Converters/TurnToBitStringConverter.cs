using System.Globalization;

namespace LanviTix.Programming.Ui.Converters
{
    /// <summary>
    /// Shows a turn value (KRL T) also as the bits of its six axes, as KRL writes it: 35 is 'B100011'.
    /// </summary>
    internal static class TurnToBitStringConverter
    {
        public static string ConvertToBitString(string turnValue)
        {
            if (!int.TryParse(turnValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int turn) || turn < 0)
            {
                return string.Empty;
            }

            var bits = System.Convert.ToString(turn, 2).PadLeft(6, '0');
            return "'B" + bits + "'";
        }
    }
}
