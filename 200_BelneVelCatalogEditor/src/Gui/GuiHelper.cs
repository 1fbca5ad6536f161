using System;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// GUI helper functions
    /// </summary>
    internal static class GuiHelper
    {
        /// <summary>
        /// Convert textbox content to double
        /// </summary>
        /// <param name="tb">The textbox</param>
        /// <returns>The value</returns>
        public static double GetDoubleFromTextBox(TextBox tb)
        {
            // Same parsing rules as GetDouble.
            return GetDouble(tb.Text);
        }

        /// <summary>
        /// Convert string to double
        /// </summary>
        /// <param name="s">The string</param>
        /// <returns>The value</returns>
        public static double GetDouble(string s)
        {
            // Parses with the current culture. Null, empty or unparseable input returns 0, so
            // callers cannot tell "abc" from "0".
            double ret;
            if (double.TryParse(s, out ret))
            {
                return ret;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Convert textbox content to int
        /// </summary>
        /// <param name="tb">The textbox</param>
        /// <returns>The value</returns>
        public static int GetIntFromTextBox(TextBox tb)
        {
            return GetInt(tb.Text);
        }

        /// <summary>
        /// Convert string to int
        /// </summary>
        /// <param name="s">The string</param>
        /// <returns>The value</returns>
        public static int GetInt(string s)
        {
            // Unlike GetDouble this throws: FormatException for non-numeric text,
            // OverflowException outside the int range, ArgumentNullException for null.
            return int.Parse(s);
        }
    }
}
