using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Syritia.Documents
{
	/// <summary>
	/// A range of a text document (1-based lines and columns), carried in the fragment of a document
	/// address: <c>uri + position</c> gives "file#L3,5-3,9".
	/// </summary>
	public class TextDocumentPosition
	{
		private static readonly Regex Fragment = new Regex(@"L(\d+),(\d+)-(\d+),(\d+)$");

		public TextDocumentPosition(int startLine, int startColumn, int endLine, int endColumn)
		{
			this.StartLine = startLine;
			this.StartColumn = startColumn;
			this.EndLine = endLine;
			this.EndColumn = endColumn;
		}

		public TextDocumentPosition(Uri uri)
		{
			var match = uri == null ? null : Fragment.Match(uri.OriginalString);
			if (match != null && match.Success)
			{
				this.StartLine = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
				this.StartColumn = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
				this.EndLine = int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
				this.EndColumn = int.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture);
			}
		}

		public int StartLine { get; }
		public int StartColumn { get; }
		public int EndLine { get; }
		public int EndColumn { get; }

		/// <summary>The same range moved down by <paramref name="lines"/> and right by <paramref name="columns"/>.</summary>
		public TextDocumentPosition Offset(int lines, int columns)
		{
			return new TextDocumentPosition(this.StartLine + lines, this.StartColumn + columns, this.EndLine + lines, this.EndColumn + columns);
		}

		public static Uri operator +(Uri uri, TextDocumentPosition position)
		{
			var text = uri.OriginalString;
			var hash = text.IndexOf('#');
			if (hash >= 0)
			{
				text = text.Substring(0, hash);
			}

			return new Uri(text + "#" + string.Format(CultureInfo.InvariantCulture, "L{0},{1}-{2},{3}", position.StartLine, position.StartColumn, position.EndLine, position.EndColumn), UriKind.RelativeOrAbsolute);
		}
	}
}
