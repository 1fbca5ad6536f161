/*
 * Turns an XchgFile.exe line from a setup ini into a FileManipulationParseResult. Parse splits the
 * parameters on '|': the first part is the target, and the last part holds a file plus any
 * '/'-arguments. With three or more parts, the second part becomes the action file and the last
 * part's file becomes the old file. Placeholders are replaced through the shared
 * SetupIniFileParser, and the action file and target are validated. The result is a
 * FileManipulation with one XchgFile action, with recursive search turned on by a trailing /R on
 * the target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Common.OptionPackage.Properties;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.FileManipulationUpdate
{
	public class XChgFileParser
	{
		private readonly SetupIniFileParser setupIniFileParser;
		/// <summary>
		/// The match ignores case, and the Parameters group takes everything after the executable
		/// name and whitespace, skipping one optional '#'.
		/// </summary>
		private static readonly Regex XchgFileRegex = new Regex(@"(XchgFile.exe)\s+#?(?<Parameters>.*)", RegexOptions.IgnoreCase);
		/// <summary>
		/// Of its groups, only Conditions, the text from '///' onward, is read by this class.
		/// </summary>
		private static readonly Regex ArgumentsRegex = new Regex(@"(?<SourceType>(/DAT|/INI|/TXT|/INI|/REGISTRY|/REG|/SERVICE))?\s?#?(?<UninstallFile>/u:\S+)?\s?(?<UninstDataPath>/d:\S+)?\s?(?<Conditions>///[\s\S]+)?", RegexOptions.IgnoreCase);

		internal XChgFileParser(SetupIniFileParser setupIniFileParser)
		{
			this.setupIniFileParser = setupIniFileParser;
		}

		public static bool CanParse(string line)
		{
			return XchgFileRegex.Match(line).Success;
		}

		internal FileManipulationParseResult Parse(string line, IEnumerable<string> lineComments, string iniFilePath, FileManipulationActionType fileManipulationActionType)
		{
            FileManipulationParseResult output = new FileManipulationParseResult { ParsedLine = line, IniFilePath = iniFilePath };
            // The raw line and its comments go into the result first, so even early error returns
            // carry them.
            output.ParsedLineComments.AddRange(lineComments);

			var match = XchgFileRegex.Match(line);
			if (!match.Success)
			{
				output.ErrorMessages.Add(Resources.ParseXChgFileLineNotMatchError.FormatInvariant(line));
				return output;
			}

			string[] splittedByPipe = match.Groups["Parameters"].Value.Split('|');
			string targetFile = splittedByPipe.First();
			string actionFile;

			string oldFile = null;
			string arguments;

		    string controlFile;
			// Example: the last part ' c:\ctl.xch /DAT /// cond' gives controlFile 'c:\ctl.xch'
			// and arguments '/DAT /// cond'.
			SplitLastPipedElementAndArguments(splittedByPipe.ElementAt(splittedByPipe.Length - 1), out controlFile, out arguments);

			if (HasOldFile(splittedByPipe))
			{
				oldFile = setupIniFileParser.ReplacePlaceholder(controlFile.TrimManipulationCharactersAndWhiteSpaces());
				// With three or more parts, only the second one is the action file; parts between
				// it and the last are not read.
				actionFile = splittedByPipe.ElementAt(1);
			}
			else
			{
				actionFile = controlFile;
			}

		    actionFile = setupIniFileParser.ReplacePlaceholder(actionFile.TrimManipulationCharactersAndWhiteSpaces());

			// On failure the result is returned with no FileManipulation set.
			if (!FileManipulationActionUpdateExtensions.ValidateControlFile(actionFile, output, line, iniFilePath))
			{
				return output;
			}

		    // Validation receives both the target with only /R removed and the
		    // placeholder-replaced, trimmed target.
		    var targetFileContainingPlaceholders = GetTargetFile(targetFile);
		    var replacedTargetFile = FileManipulationActionUpdateExtensions.ReplacePlaceHolderAndTrimTargetFile(targetFileContainingPlaceholders, setupIniFileParser);
			if(!FileManipulationActionUpdateExtensions.ValidateTargetFile(replacedTargetFile, targetFileContainingPlaceholders, output, line, iniFilePath, setupIniFileParser))
			{
				return output;
			}

			FileManipulation fileManipulation = CreateFileManipulation(targetFile, actionFile, oldFile, arguments, fileManipulationActionType, replacedTargetFile);
			// Only on success is the action file listed for deletion and its directory recorded.
			output.FilesToDelete.Add(actionFile);
			output.ActionFileDirectory = Path.GetDirectoryName(actionFile);
			output.FileManipulation = fileManipulation;
			return output;
		}

		private static void ApplyOldFile(string oldFile, FileManipulationAction fileManipulationAction)
		{
			if (string.IsNullOrEmpty(oldFile))
			{
				return;
			}

			fileManipulationAction.SetOldFile(oldFile);
		}

		private static void ApplyArguments(string arguments, FileManipulationAction fileManipulationAction)
		{
			if (string.IsNullOrEmpty(arguments))
			{
				return;
			}

			// Only the conditions are applied, with leading slashes trimmed; for example, '///a=b'
			// becomes 'a=b'.
			string conditions = ArgumentsRegex.Match(arguments).Groups["Conditions"].Value.Trim().TrimStart('/');
			if (!string.IsNullOrEmpty(conditions))
			{
				fileManipulationAction.SetCondition(conditions);
			}
		}

		private static bool HasOldFile(IEnumerable<string> splittedByPipe)
		{
			// Three or more pipe-separated parts mean the line names an old file.
			return splittedByPipe.Count() > 2;
		}

		private static void SplitLastPipedElementAndArguments(string text, out string value, out string arguments)
		{
			// Everything from the first '/' onward becomes the arguments; without a '/', arguments
			// stay null.
			int indexOf = text.IndexOf("/", StringComparison.InvariantCulture);
            arguments = null;
			if (indexOf == -1)
			{
				value = text.TrimManipulationCharactersAndWhiteSpaces();
				return;
			}

			value = text.Substring(0, indexOf).TrimManipulationCharactersAndWhiteSpaces();
			arguments = text.Substring(indexOf, text.Length - indexOf);
		}

		private static void ApplyIsRecursiveSearch(string workingFile, FileManipulationAction fileManipulationAction)
		{
			if (IsRecursiveSearch(workingFile))
			{
				fileManipulationAction.SetIsRecursiveSearch(true);
			}
		}

		private static bool IsRecursiveSearch(string workingFile)
		{
			return workingFile.TrimManipulationCharactersAndWhiteSpaces().EndsWith("/R");
		}

		private static string GetTargetFile(string workingFile)
		{
			string trimmedTargetDirectory = workingFile.TrimManipulationCharactersAndWhiteSpaces();
			if (!trimmedTargetDirectory.EndsWith("/R"))
			{
				return workingFile;
			}

			// Replace drops every '/R' in the trimmed text, not just the trailing one, and the
			// trimmed form is returned.
			return trimmedTargetDirectory.Replace("/R", string.Empty);
		}

		private static FileManipulation CreateFileManipulation(string workingFile, string controlFile, string oldFile, string arguments, FileManipulationActionType fileManipulationActionType, string targetFile)
		{
            // A target ending in a backslash gets '*' appended; for example, 'c:\d\' becomes
            // 'c:\d\*'.
            if (targetFile.EndsWith("\\"))
		    {
		        targetFile = $"{targetFile}*";
		    }

		    FileManipulation fileManipulation = FileManipulationActionUpdateExtensions.CreateFileManipulation(targetFile);
            FileManipulationAction fileManipulationAction = FileManipulationActionUpdateExtensions.CreateFileManipulationAction(fileManipulation, controlFile, fileManipulationActionType, FileManipulationTool.XchgFile);
			fileManipulation.Actions.Add(fileManipulationAction);

			// workingFile is the untrimmed first pipe part and is used here only to detect /R.
			ApplyIsRecursiveSearch(workingFile, fileManipulationAction);
			ApplyOldFile(oldFile, fileManipulationAction);
			ApplyArguments(arguments, fileManipulationAction);

			return fileManipulation;
		}
	}
}
