using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace BelneVel.Common.XmlResources.Base
{
	/// <summary>
	/// Parsing and checking helpers of the KXR model.
	/// </summary>
	internal static class Helpers
	{
		/// <summary>
		/// Languages the developers write the texts in; a file without language suffix holds only these.
		/// </summary>
		private static readonly string[] DeveloperLanguages = { "de", "en" };

		private static readonly Regex LanguageRegex = new Regex(@"^[A-Za-z]{2,8}(-[A-Za-z0-9]{1,8})*$");
		private static readonly Regex ModuleNameRegex = new Regex(@"^[A-Za-z_][A-Za-z0-9_\-]*$");
		private static readonly Regex WhitespaceRegex = new Regex(@"\s+");
		// Positional parameters are written %1 .. %9 in the files and become {0} .. {8} for string.Format.
		private static readonly Regex ParameterRegex = new Regex(@"%([1-9])");

		internal static bool AreCodesEqual(string code1, string code2)
		{
			return string.Equals(code1, code2, StringComparison.OrdinalIgnoreCase);
		}

		internal static bool IsDeveloperLanguage(string code)
		{
			return Array.Exists(DeveloperLanguages, developerCode => AreCodesEqual(developerCode, code));
		}

		internal static bool IsValidLanguage(string code)
		{
			return !string.IsNullOrEmpty(code) && LanguageRegex.IsMatch(code);
		}

		internal static bool IsValidModuleName(string name)
		{
			return !string.IsNullOrEmpty(name) && ModuleNameRegex.IsMatch(name);
		}

		internal static string NormalizeWhitespaces(string text)
		{
			return text == null ? null : WhitespaceRegex.Replace(text, " ").Trim();
		}

		/// <summary>
		/// Turns %n parameters into format items; braces already in the text are escaped. Returns false
		/// (with the text unchanged) when the text holds format items of its own.
		/// </summary>
		internal static bool TryReplaceParameters(string text, out string replacedText)
		{
			replacedText = text;
			if (string.IsNullOrEmpty(text) || !ParameterRegex.IsMatch(text))
			{
				return true;
			}

			if (Regex.IsMatch(text, @"\{\d+\}"))
			{
				return false;
			}

			string escaped = text.Replace("{", "{{").Replace("}", "}}");
			replacedText = ParameterRegex.Replace(
				escaped, match => "{" + (int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) - 1) + "}");
			return true;
		}

		internal static int ParseInt(string value, int defaultValue)
		{
			int result;
			return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		internal static T ParseEnum<T>(string value, T defaultValue) where T : struct
		{
			T result;
			return !string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result) && Enum.IsDefined(typeof(T), result)
				? result
				: defaultValue;
		}

		/// <summary>
		/// Moves every element without a namespace into the given one, which makes it the document's default.
		/// </summary>
		internal static void SetDefaultNamespace(XElement root, XNamespace xmlns)
		{
			foreach (XElement element in root.DescendantsAndSelf())
			{
				if (element.Name.Namespace == XNamespace.None)
				{
					element.Name = xmlns + element.Name.LocalName;
				}
			}
		}
	}
}
