/*
 * Rewrites script files in place so that they carry the #r assembly references and using
 * directives listed by a set of import descriptions. Each public call reads the whole file into
 * Line records and edits that list in memory. CreateLines tags each line with the path of a #r
 * directive or the namespace of a using directive, and SaveModifiedLines writes every line back.
 * Add inserts missing references, then missing usings, each after the last existing line of its
 * kind. Update rewrites existing #r lines whose path differs from the matching assembly of an
 * import description. Every decision is reported in color on the console and in the debug log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ConsoLovers.ConsoleToolkit.Core;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using WorkVisual.ScriptRunner;

namespace WorkVisual.ScriptRunner
{
	internal class FileManipulator
	{
		public static IConsole Console { get; } = new ConsoleProxy();
		/// <summary>
		/// Matches a #r directive with a quoted path anywhere in the line. The greedy group runs to
		/// the last quote on the line, so #r "a.dll" yields a.dll.
		/// </summary>
		private static readonly Regex referenceRegex = new Regex("\\s*#r\\s+\\\"(?<path>.*)\\\"", RegexOptions.Compiled);
		/// <summary>
		/// Captures the namespace up to the first whitespace before the semicolon. A line that also
		/// holds a #r directive gets both tags.
		/// </summary>
		private static readonly Regex usingRegex = new Regex("\\s*using\\s+(?<namespace>[^\\s]*)\\s*;", RegexOptions.Compiled);
		private readonly IImportDescription[] importDescriptions;
		private readonly ILogger logger = LoggerFactory.GetLogger<FileManipulator>();

		/// <summary>
		/// A null array throws. An empty array makes Add insert nothing and Update skip every
		/// reference.
		/// </summary>
		public FileManipulator([NotNull] params IImportDescription[] importDescriptions)
		{
			if (importDescriptions == null)
			{
				throw new ArgumentNullException(nameof(importDescriptions));
			}

			this.importDescriptions = importDescriptions;
		}

		public void Add(FileInfo fileInfo, bool addReferences, bool addUsings)
		{
			// The file is written back even when nothing was inserted. Since references go in
			// first, usings added to a file without usings land at index 1, above any newly added
			// references.
			var lines = CreateLines(fileInfo);

			if (addReferences)
			{
				InsertReferences(lines, fileInfo.Name);
			}

			if (addUsings)
			{
				InsertUsings(lines, fileInfo.Name);
			}

			SaveModifiedLines(fileInfo, lines);
		}

		public void Update(FileInfo fileInfo)
		{
			// Only #r lines are changed. Usings and all other lines are written back as read,
			// apart from line endings.
			var lines = CreateLines(fileInfo);

			UpdateReferences(lines, fileInfo.Name);

			SaveModifiedLines(fileInfo, lines);
		}

		private static List<Line> CreateLines(FileInfo fileInfo)
		{
			var lines = new List<Line>();

			using (var sr = new StreamReader(fileInfo.OpenRead()))
			{
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					var refMatch = referenceRegex.Match(line);
					var usingMatch = usingRegex.Match(line);

					var l = new Line {Text = line};

					if (usingMatch.Success)
					{
						l.Namespace = usingMatch.Groups["namespace"].Value;
					}

					if (refMatch.Success)
					{
						l.Assembly = refMatch.Groups["path"].Value;
					}

					lines.Add(l);
				}
			}

			return lines;
		}

		private static HashSet<string> GetExistingReferences(IList<Line> lines)
		{
			// Paths are compared with slashes normalized and case ignored, so C:\Lib\A.dll and
			// c:/lib/a.dll count as the same reference.
			var existingReferences = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

			foreach (string reference in lines.Where(l => l.IsReference)
				.Select(l => Normalize(l.Assembly)))
			{
				if (!existingReferences.Contains(reference))
				{
					existingReferences.Add(reference);
				}
			}

			return existingReferences;
		}

		private static int GetInsertionIndex(IList<Line> lines, Predicate<Line> selector)
		{
			// Picks the last line matching the selector, or the first line when none match, and
			// returns the slot after it. For [using A;, using B;, code] with IsUsing this gives 2.
			// A file without usings gives 1, and an empty file gives 0. Inserted lines match the
			// selector, so each later insert lands after the previous one and the configured order
			// is kept.
			var target = lines.LastOrDefault(l => selector(l)) ?? lines.FirstOrDefault();
			if (target == null)
			{
				return 0;
			}

			return lines.IndexOf(target) + 1;
		}

		private static string Normalize(string path)
		{
			return path.Replace("\\", "/");
		}

		/// <summary>
		/// ReadLine stripped the original terminators, so every line, including the last, ends with
		/// Environment.NewLine. WriteAllText overwrites the file as UTF-8 without a byte order
		/// mark.
		/// </summary>
		private static void SaveModifiedLines(FileInfo fileInfo, List<Line> lines)
		{
			var sb = new StringBuilder();
			foreach (var line in lines)
			{
				sb.AppendLine(line.Text);
			}

			File.WriteAllText(fileInfo.FullName, sb.ToString());
		}

		private string GetAssemblyByName(IImportDescription importDescription, string assemblyName)
		{
			// Matches by file name only, ignoring directory and case. Returns the full path as the
			// description lists it, or null when none matches.
			return importDescription.Assemblies.FirstOrDefault(a => string.Equals(Path.GetFileName(a), assemblyName,
				StringComparison.InvariantCultureIgnoreCase));
		}

		private void InsertReferences(IList<Line> lines, string fileName)
		{
			var existingReferences = GetExistingReferences(lines);

			foreach (var importDescription in importDescriptions)
			{
				foreach (string assemblyPath in importDescription.Assemblies)
				{
					// The slash-normalized path is what goes into the file; console and log show
					// the path as configured.
					string p = Normalize(assemblyPath);

					if (existingReferences.Contains(p))
					{
						Console.Write("[Skipped] ", ConsoleColor.Yellow);
						Console.Write($"#r {assemblyPath}", ConsoleColor.White);
						Console.WriteLine($" for file {fileName}", ConsoleColor.DarkGray);

						logger.Debug($"Reference to {assemblyPath} was skipped because it already existed.");
					}
					else
					{
						lines.Insert(GetInsertionIndex(lines, x => x.IsReference), new Line {Text = $"#r \"{p}\"", Assembly = $"{p}"});

						Console.Write("[Added] ", ConsoleColor.Green);
						Console.Write($"#r {assemblyPath}", ConsoleColor.White);
						Console.WriteLine($" to file {fileName}", ConsoleColor.DarkGray);

						logger.Debug($"Reference to {assemblyPath} was added successfully.");
					}
				}
			}
		}

		private void InsertUsings(IList<Line> lines, string fileName)
		{
			// Namespace matching here is exact and case-sensitive, unlike the reference check.
			var existingNamespaces = lines.Where(l => l.IsUsing).Select(l => l.Namespace).ToList();

			foreach (var importDescription in importDescriptions)
			{
				foreach (string ns in importDescription.Namespaces)
				{
					if (existingNamespaces.Contains(ns))
					{
						Console.Write("[Skipped] ", ConsoleColor.Yellow);
						Console.Write($"using {ns}", ConsoleColor.White);
						Console.WriteLine($" for file {fileName}", ConsoleColor.DarkGray);

						logger.Debug($"Using for {ns} was skipped because it already existed.");
					}
					else
					{
						lines.Insert(GetInsertionIndex(lines, x => x.IsUsing), new Line {Text = $"using {ns};", Namespace = ns});

						Console.Write("[Added] ", ConsoleColor.Green);
						Console.Write($"using {ns}", ConsoleColor.White);
						Console.WriteLine($" to file {fileName}", ConsoleColor.DarkGray);

						logger.Debug($"Using for {ns} was added successfully.");
					}
				}
			}
		}

		private void UpdateReferences(IEnumerable<Line> lines, string fileName)
		{
			foreach (var line in lines.Where(l => l.IsReference))
			{
				// The first description whose AssemblyNames contains the file-name part of the
				// reference wins.
				var importDescription = importDescriptions.FirstOrDefault(x => x.AssemblyNames.Contains(line.AssemblyName));

				if (importDescription == null)
				{
					Console.Write("[Skipped]\t", ConsoleColor.Yellow);
					Console.Write(line.Text, ConsoleColor.White);
					Console.WriteLine(" in file " + fileName + " because associated extension could not be found.",
						ConsoleColor.DarkGray);

					logger.Debug($"The reference to {line.Assembly} could not be updated because the associated extension could not be found.");

					continue;
				}

				string newAssemblyPath = GetAssemblyByName(importDescription, line.AssemblyName);

				// This is an exact, case-sensitive comparison without slash normalization, so a
				// path differing only in separators or case is rewritten.
				if (line.Assembly == newAssemblyPath)
				{
					Console.Write("[Confirmed]\t", ConsoleColor.White);
					Console.Write(line.Text, ConsoleColor.White);
					Console.WriteLine(" in file " + fileName + " is up to date.", ConsoleColor.DarkGray);
					logger.Debug($"Reference to {line.Assembly} was updated to {newAssemblyPath}.");

					continue;
				}

				// Only Text changes. Assembly keeps the old path, which the log line below reports
				// as the source.
				line.Text = $"#r \"{newAssemblyPath}\"";

				Console.Write("[Updated]\t", ConsoleColor.Green);
				Console.Write($"#r \"{newAssemblyPath}\"", ConsoleColor.White);
				Console.WriteLine($" to file {fileName}", ConsoleColor.DarkGray);

				logger.Debug($"Reference to {line.Assembly} was updated to {newAssemblyPath}.");
			}
		}

		/// <summary>
		/// One source line plus its parsed tags. It counts as a reference when Assembly is
		/// non-empty and as a using when Namespace is non-empty. AssemblyName is the file-name part
		/// of Assembly.
		/// </summary>
		private class Line
		{
			public string Assembly { get; set; }
			public string AssemblyName => Path.GetFileName(Assembly ?? string.Empty);
			public bool IsReference => !string.IsNullOrEmpty(Assembly);
			public bool IsUsing => !string.IsNullOrEmpty(Namespace);
			public string Namespace { get; set; }
			public string Text { get; set; }
		}
	}
}
