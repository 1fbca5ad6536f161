/*
 * Splits text holding several brace-delimited structures written back to back into separate pieces
 * and gives each one to StructParser, keyed by its position from 1. ConvertDatString separately
 * flattens multi-line assignment text into a single string of right-hand sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.VWCodeGenerator.KrlParser
{
	public class StructArrayParser
	{
		private readonly Regex splitRegex = new Regex(@"\}\s*\{", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

		public StructArrayParser(string showVarValue)
		{
			ProcessItems(showVarValue);
		}

		public Dictionary<int, StructParser> Items { get; set; }

		/// <summary>
		/// Keeps what follows the first '=' on each line, or the whole line when it has none, and
		/// joins the results with no separator: lines A=1 and B give 1B.
		/// </summary>
		public static string ConvertDatString(string datStructure)
		{
			var strings = datStructure.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			datStructure = string.Empty;
			foreach (var content in strings)
			{
				string[] components = content.Split(new[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (components.Length > 1)
				{
					datStructure += components[1];
				}
				else
				{
					datStructure += content;
				}
			}
			return datStructure;
		}

		private void ProcessItems(string structureContent)
		{
			Items = new Dictionary<int, StructParser>();

			if (string.IsNullOrEmpty(structureContent))
			{
				return;
			}

			structureContent = structureContent.Trim();

			// Split consumes the matched braces, so only the first piece keeps its '{' and only
			// the last keeps its '}'. StructParser strips braces only where they are present, so
			// both kinds parse.
			string[] structureString =  splitRegex.Split(structureContent);

			for (int i = 0; i < structureString.Count(); i++)
			{
				if (!string.IsNullOrEmpty(structureString[i]))
				{
					Items.Add(i + 1, new StructParser(structureString[i]));
				}
			}
		}
	}
}
