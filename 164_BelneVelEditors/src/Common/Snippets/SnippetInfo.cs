/*
 * Holds one snippet loaded from a file: its source path, the format version, the parsed header and
 * the AvalonEdit Snippet; the internal constructor limits creation to this assembly.
 */
using System;
using System.IO;
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Properties;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Editors.Common.Snippets
{
	using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
	public class SnippetInfo
	{
		internal SnippetInfo(string path)
		{
			this.Path = path;
		}

		public string Version { get; set; }
		public string Path { get; private set; }
		public string Filename { get
			{
				// A null or empty path gives an empty name rather than an exception.
				if(string.IsNullOrEmpty(Path))
				{
					return string.Empty;
				}

				return System.IO.Path.GetFileName(Path);
			}
		}
		public SnippetHeader Header { get; set; }
		public Snippet Snippet { get; set; }
	}
}
