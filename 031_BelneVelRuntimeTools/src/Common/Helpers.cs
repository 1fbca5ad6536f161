/*
 * Static helpers for AvalonEdit and XML. RegisterHighlighting looks for a
 * Highlightings\<name>.xshd file under the application startup folder and registers each one it
 * finds. FormatXMLString parses XML text and writes it back out indented.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

using BelneVel.AFApplicationCore;

namespace BelneVel.RuntimeTools.Common
{
	public class Helpers
	{
		public static void RegisterHighlighting(string[] highlightings)
		{
			foreach (var highlighting in highlightings)
			{
				string pathToCode = Path.Combine(TheApplication.ApplicationStartupPath, string.Format(CultureInfo.InvariantCulture, @"Highlightings\{0}.xshd", highlighting));
				if (File.Exists(pathToCode))
				{
					// Names with no file are skipped without error. The definition is parsed now,
					// during registration, because LazyLoadedHighlighting is called at this point.
					HighlightingManager.Instance.RegisterHighlighting(highlighting, new string[] { }, LazyLoadedHighlighting(pathToCode));
				}
			}
		}

		private static IHighlightingDefinition LazyLoadedHighlighting(string highlightingFile)
		{
			using (XmlReader reader = XmlReader.Create(highlightingFile))
			{

				return HighlightingLoader.Load(reader, HighlightingManager.Instance);
			}
		}

		public static string FormatXMLString(string sUnformattedXML)
		{
			XmlDocument xd = new XmlDocument();
			// LoadXml throws an XmlException on malformed input, and nothing here catches it.
			xd.LoadXml(sUnformattedXML);
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			XmlTextWriter xtw = null;
			try
			{
				xtw = new XmlTextWriter(sw);
				xtw.Formatting = Formatting.Indented;
				xd.WriteTo(xtw);
			}
			finally
			{
				// Closing the writer flushes it into sb, so the StringBuilder is read only after
				// the finally block.
				if (xtw != null)
				{
					xtw.Close();
				}
			}
			return sb.ToString();
		}
	}
}
