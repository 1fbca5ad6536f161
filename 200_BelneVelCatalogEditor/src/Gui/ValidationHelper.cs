using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BelneVel.CatalogEditor.Properties;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Control utilities
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Gets the textbox content
        /// </summary>
        /// <param name="s">The content</param>
        /// <returns>An error message or null</returns>
        public static string ValidateIsNotNegative(string s)
        {
            // Every validator returns null for valid input and a message otherwise, so checks can
            // be chained with ??. This one parses with the current culture, and 0 passes.
            double val;
            if (!double.TryParse(s, out val))
            {
                return Resources.TxtValueMustBeNumber;
            }

            if (val < 0)
            {
                return Resources.TxtValueNotLessZero;
            }

            return null;
        }

        /// <summary>
        /// Gets the textbox content
        /// </summary>
        /// <param name="s">The content</param>
        /// <returns>An error message or null</returns>
        public static string ValidateIsGreaterZero(string s)
        {
            double val;
            if (!double.TryParse(s, out val))
            {
                return Resources.TxtValueMustBeNumber;
            }

            // Zero is rejected here, unlike in ValidateIsNotNegative.
            if (val <= 0)
            {
                return Resources.TxtValueNotLessZero;
            }

            return null;
        }

        /// <summary>
        /// Gets the textbox content
        /// </summary>
        /// <param name="s">The content</param>
        /// <returns>An error message or null</returns>
        public static string ValidateIsDouble(string s)
        {
            double val;
            // NumberStyles.Float allows no group separators, so under en-US "1,000" is rejected
            // here while GetDouble accepts it as 1000.
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out val))
            {
                return Resources.TxtValueMustBeNumber;
            }

            return null;
        }

        /// <summary>
        /// Gets the textbox content
        /// </summary>
        /// <param name="s">The content</param>
        /// <returns>An error message or null</returns>
        public static string ValidateIsInteger32(string s)
        {
            int val;
            // NumberStyles.Integer allows surrounding spaces and a leading sign; "3000000000" is
            // rejected because it exceeds the Int32 range.
            if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.CurrentCulture, out val))
            {
                return Resources.TxtValueMustBeNumber;
            }

            return null;
        }

        /// <summary>
        /// Gets the textbox content
        /// </summary>
        /// <param name="s">The content</param>
        /// <returns>An error message or null</returns>
        public static string ValidateTextBox(string s)
        {
            // Whitespace-only text passes.
            if (string.IsNullOrEmpty(s))
            {
                return Resources.TxtFieldNotEmpty;
            }

            return null;
        }

        /// <summary>
        /// Gets the textbox content
        /// </summary>
        /// <param name="s">The content</param>
        /// <returns>An error message or null</returns>
        public static string ValidatePath(string s)
        {
            // File.Exists returns false for directories, null, empty or malformed paths rather
            // than throwing.
            if (!File.Exists(s))
            {
                return Resources.TxtFileNotExisting;
            }

            return null;
        }

        /// <summary>
        /// Gets the textbox content
        /// </summary>
        /// <param name="s">The content</param>
        /// <returns>An error message or null</returns>
        public static string ValidateIsEcatPath(string s)
        {
            // A case-sensitive prefix check; null input throws NullReferenceException.
            if (!s.StartsWith("ecat:Local Components"))
            {
                return Resources.TxtMustBeEcatPath;
            }

            return null;
        }
    }
}
