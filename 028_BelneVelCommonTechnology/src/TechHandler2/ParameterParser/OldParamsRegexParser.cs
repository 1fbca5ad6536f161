using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.CoreUtil.DependencyInjection;

namespace BelneVel.Common.Technology.TechHandler2.ParameterParser
{
	/// <summary>
	/// Implementation of old Regex Parmas Parser.
	/// </summary>
	public class OldParamsRegexParser : InlineFormParameters, IParamsParser
	{
		/// <summary>
		/// Default Pattern for parsing string for macro parmas.
		/// </summary>
		private const string OldParamsPattern = @";%\{[a-zA-Z]+\}(?:%R\s*(?<Release>.*?)(?:,| ))?(?:%M(?<Module>.*?)(?:,| ))?(?:%C(?<Command>.*?)(?:,| ))?(?:%V(?<Variant>.*?)(?:,| ))?(?:%P)?(?:(\s*[0-9]+\:.*?)(?:,(?=\s*[0-9]+\:)|(?:\s*$)))*";

		/// <summary>
		/// Regex for anaylising file content
		/// </summary>
		private static readonly Regex paramsRegex = new Regex(@";%\{[a-zA-Z]+\}(?:%R\s*(?<Release>.*?)(?:,| ))?(?:%M(?<Module>.*?)(?:,| ))?(?:%C(?<Command>.*?)(?:,| ))?(?:%V(?<Variant>.*?)(?:,| ))?(?:%P)?(?:(\s*[0-9]+\:.*?)(?:,(?=\s*[0-9]+\:)|(?:\s*$)))*",
			RegexOptions.Multiline | RegexOptions.Compiled);

		/// <summary>
		/// Teh default constructor for the OldParams
		/// </summary>
		[InjectionConstructor]
		public OldParamsRegexParser()
		{
		}

		/// <summary>
		/// The OldParameterParser 
		/// </summary>
		/// <param name="file"></param>
		/// <param name="currentLineNumber"></param>
		public OldParamsRegexParser(ICodeRead file, int currentLineNumber)
		{
			var line = file.GetLine(currentLineNumber);
			ParseLine(line);
		}

		/// <summary>
		/// The OldParameterParser 
		/// </summary>
		/// <param name="file"></param>
		/// <param name="currentLineNumber"></param>
		public OldParamsRegexParser(Module file, int currentLineNumber)
		{
			var line = file.GetLine(currentLineNumber);
			ParseLine(line);
		}
        

		/// <summary>
		/// The OldParameterParser 
		/// </summary>
		/// <param name="startline"></param>
		public OldParamsRegexParser(string startline)
		{
			ParseLine(startline);
		}
		/// <summary>
		/// Parses the current Fold in the File
		/// </summary>
		/// <param name="file">Current open file</param>
		/// <param name="currentLineNumber">Line where cursor is</param>
		public void Parse(ICodeRead file, int currentLineNumber)
		{
			Clear();
			var line = file.GetLine(currentLineNumber);
			ParseLine(line);
		}

		/// <summary>
		/// Parses the current Fold in the File
		/// </summary>
		/// <param name="file">Current open file</param>
		/// <param name="currentLineNumber">Line where cursor is</param>
		public void Parse(Module file, int currentLineNumber)
		{
			Clear();
			var line = file.GetLine(currentLineNumber);
			ParseLine(line);
		}

		/// <summary>
		/// Parses the specified foldtext.
		/// </summary>
		/// <param name="foldText">The foldtext.</param>
		public void Parse(string foldText)
		{
			Clear();
			// Only the first non-empty line of the fold text is parsed; limiting Split to 2 parts
			// leaves the rest of the text unsplit.
			var x = foldText.Split(new[] { '\n' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (x.Length == 0) return;
			var line = x[0].Trim();
			ParseLine(line);
		}

		/// <summary>
		/// Returns for each fold other keys, to make shure only the right values are received by
		/// FoldInfo
		/// </summary>
		/// <param name="f">Level of child fold</param>
		/// <param name="baseKey">Key of parameter</param>
		/// <returns>Formated Key String</returns>
		private static string GetFormatedKey(int f, string baseKey)
		{
			// Level 0 keeps the plain key, so the outermost fold's values read as "Module",
			// "Release" and so on; deeper levels get a prefix such as "Fold2|Module".
			if (f <= 0) return baseKey;
			return String.Format("Fold{0}|{1}", f, baseKey);
		}

		private void ParseLine(string line)
		{
			if (string.IsNullOrEmpty(line)) return; // Nothing to do
			// A line may hold several folds chained by ";FOLD" markers; each part's index becomes
			// its level, and empty parts are dropped so that the index counts only real parts.
			string[] foldsList = Regex.Split(line.Trim(), ";FOLD", RegexOptions.IgnoreCase).Where(s => s != string.Empty).ToArray();
			for (int i = 0; i < foldsList.Count(); i++)
			{
				var s = foldsList[i];
				// The pattern is anchored on ";%{letters}", so a part without that marker adds no
				// values.
				MatchCollection matches = paramsRegex.Matches(s);
				foreach (Match match in matches)
				{
					if (!String.IsNullOrEmpty(match.Groups["Module"].Value))
					{
						var value = GetFormatedKey(i, "Module");
						Add(value, match.Groups["Module"].Value);
					}
					if (!String.IsNullOrEmpty(match.Groups["Release"].Value))
					{
						var value = GetFormatedKey(i, "Release");
						Add(value, match.Groups["Release"].Value);
					}
					if (!String.IsNullOrEmpty(match.Groups["Command"].Value))
					{
						var value = GetFormatedKey(i, "Command");
						Add(value, match.Groups["Command"].Value);
					}
					if (!String.IsNullOrEmpty(match.Groups["Variant"].Value))
					{
						var value = GetFormatedKey(i, "Variant");
						Add(value, match.Groups["Variant"].Value);
					}
					// Group 1 captures each numbered "n:value" entry that follows the optional %P
					// marker; every repetition is kept as its own Capture.
					foreach (Capture capture in match.Groups[1].Captures)
					{
						// Only the first colon splits, so a value may itself contain colons, e.g.
						// " 3: a:b" gives key "3" and value "a:b".
						var parts = capture.Value.Trim().Split(new[] { ':' }, 2);
						var value = GetFormatedKey(i, parts[0].Trim());
						Add(value, parts[1].Trim());
					}
				}
			}
		}
		#region IParamsParser Members

		/// <summary>
		/// These explicit members pass the interface through to the inherited dictionary-like base.
		/// </summary>
		IEqualityComparer<string> IParamsParser.Comparer
		{
			get { return this.Comparer; }
		}

		Dictionary<string, string>.KeyCollection IParamsParser.Keys
		{
			get { return this.Keys; }
		}

		Dictionary<string, string>.ValueCollection IParamsParser.Values
		{
			get { return this.Values; }
		}

		bool IParamsParser.ContainsValue(string value)
		{
			return this.ContainsValue(value);
		}

		Dictionary<string, string>.Enumerator IParamsParser.GetEnumerator()
		{

			return this.GetEnumerator();
		}

		#endregion
	}
}
