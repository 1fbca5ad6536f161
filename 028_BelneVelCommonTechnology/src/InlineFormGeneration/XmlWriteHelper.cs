using System.Globalization;
using System.Security;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
    /// <summary>
    /// This class helps with creating formatted strings for xml files.
    /// </summary>
    public static class XmlWriteHelper
	{
		#region Public Methods

		/// <summary>
		/// Converts a boolean to a string in invariant culture.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>A boolean as a string.</returns>
		public static string Convert(bool value)
		{
			// Lowercased so the XML reads "true" or "false" instead of "True" or "False".
			return value.ToString(CultureInfo.InvariantCulture).ToLower();
		}

		/// <summary>
		/// Converts a value into a number string.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>Converts <paramref name="value"/> into a string containing a number.</returns>
		public static string Convert(double value)
		{
			// Clamps to about the float range, so double.MaxValue is written as 3.4E+38 and NaN
			// passes unchanged since comparisons with NaN are false.
			if (value < -3.4E38)
			{
				value = -3.4E38;
			}

			if (value > 3.4E38)
			{
				value = 3.4E38;
			}

			return value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Escapes XML characters in a string.
		/// </summary>
		/// <param name="value">The string, which should be escaped.</param>
		/// <returns>Escaped XML string.</returns>
		public static string EscapeXmlCharacters(string value)
		{
			// SecurityElement.Escape replaces <, >, &, quotes and apostrophes with entities and
			// returns null for null input.
			return SecurityElement.Escape(value);
		}

		#endregion Public Methods
	}
}
