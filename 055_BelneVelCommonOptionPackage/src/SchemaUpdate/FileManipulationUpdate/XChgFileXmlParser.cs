/*
 * Turns an XchgXml.exe line from a setup ini into a FileManipulationParseResult. Parse splits the
 * parameters on '/': the first part is the working target file, and the first part of the form
 * 'i=...' gives the control file. The first 'u=...' part gives the optional upgrade file, and text
 * from '///' onward becomes the condition. Placeholders are replaced through the shared
 * SetupIniFileParser, and the control file and target are validated in that order. The result
 * carries one FileManipulation with a single XchgXml action.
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
	public class XChgFileXmlParser
	{
		private readonly SetupIniFileParser setupIniFileParser;

		private static readonly Regex XchgXmlRegex = new Regex(@"(XchgXml.exe)\s+#?(?<Parameters>.*)", RegexOptions.IgnoreCase);
		/// <summary>
		/// The pattern is unanchored, so any slash part containing 'i', optional spaces and '='
		/// matches, and the group takes the rest of that part.
		/// </summary>
		private static readonly Regex ControlFileRegRex = new Regex(@"i\s*?=\s*?(?<ControlFile>[\S\s]+)", RegexOptions.IgnoreCase);
		private static readonly Regex UpgradFileRegRex = new Regex(@"u\s*?=\s*?(?<UpgradeFile>[\S\s]+)", RegexOptions.IgnoreCase);
		private static readonly Regex ConditionsRegRex = new Regex(@"\s*///\s*?(?<Conditions>[\S\s]+)", RegexOptions.IgnoreCase);

		internal XChgFileXmlParser(SetupIniFileParser setupIniFileParser)
		{
			this.setupIniFileParser = setupIniFileParser;
		}

		internal static bool CanParse(string line)
		{
			return XchgXmlRegex.Match(line).Success;
		}

		internal FileManipulationParseResult Parse(string line, IEnumerable<string> lineComments, string iniFilePath, FileManipulationActionType fileManipulationActionType)
		{
            FileManipulationParseResult output = new FileManipulationParseResult { ParsedLine = line, IniFilePath = iniFilePath };
            output.ParsedLineComments.AddRange(lineComments);

			var match = XchgXmlRegex.Match(line);
			if (!match.Success)
			{
				output.ErrorMessages.Add(Resources.ParseXChgXmlLineNotMatchError.FormatInvariant(line));
				return output;
			}

			string parameters = match.Groups["Parameters"].Value;
			string[] splittedBySlash = parameters.Split('/');
			// The first part matching 'i=' wins; if none matches, controlFile is null and
			// validation decides the outcome.
			string controlFile = (from value in splittedBySlash select ControlFileRegRex.Match(value) into mc where mc.Success select setupIniFileParser.ReplacePlaceholder(FileManipulationActionUpdateExtensions.TrimManipulationCharactersAndWhiteSpaces(mc.Groups["ControlFile"].Value, true))).FirstOrDefault();
		    if (!FileManipulationActionUpdateExtensions.ValidateControlFile(controlFile, output, line, iniFilePath))
		    {
			    return output;
		    }
			// The target comes from the text before the first '/'.
			string workingFile = splittedBySlash.First();
		    string targetFile = FileManipulationActionUpdateExtensions.ReplacePlaceHolderAndTrimTargetFile(workingFile, setupIniFileParser);
			if(!FileManipulationActionUpdateExtensions.ValidateTargetFile(targetFile, workingFile, output, line, iniFilePath, setupIniFileParser))
			{
				return output;
			}

			FileManipulation fileManipulation = CreateFileManipulation(fileManipulationActionType, splittedBySlash, parameters, controlFile, targetFile);
			output.FilesToDelete.Add(controlFile);
			// Only on success is the control file queued for deletion and its directory recorded.
			output.ActionFileDirectory = Path.GetDirectoryName(controlFile);
			output.FileManipulation = fileManipulation;
			return output;
		}

		private FileManipulation CreateFileManipulation(FileManipulationActionType fileManipulationActionType, IEnumerable<string> splittedBySlash, string parameters, string controlFile, string targetFile)
		{
		    FileManipulation fileManipulation = FileManipulationActionUpdateExtensions.CreateFileManipulation(targetFile);
            FileManipulationAction fileManipulationAction = FileManipulationActionUpdateExtensions.CreateFileManipulationAction(fileManipulation, controlFile, fileManipulationActionType, FileManipulationTool.XchgXml);
			fileManipulation.Actions.Add(fileManipulationAction);

			ApplyUpgradeFile(splittedBySlash, fileManipulationAction);
			ApplyConditions(parameters, fileManipulationAction);

			return fileManipulation;
		}

		private void ApplyUpgradeFile(IEnumerable<string> splittedBySlash, FileManipulationAction fileManipulationAction)
		{
			// The upgrade file follows the same rule as the control file: the first 'u=' part,
			// trimmed and placeholder-replaced; if none is found, no upgrade file is set.
			var upgradeFile = (from value in splittedBySlash select UpgradFileRegRex.Match(value) into mc where mc.Success select setupIniFileParser.ReplacePlaceholder(FileManipulationActionUpdateExtensions.TrimManipulationCharactersAndWhiteSpaces(mc.Groups["UpgradeFile"].Value, true))).FirstOrDefault();
			if (upgradeFile != null)
			{
				fileManipulationAction.SetUpgradeFile(upgradeFile);
			}
		}

		private void ApplyConditions(string parameters, FileManipulationAction fileManipulationAction)
		{
			// Conditions are searched in the whole parameter string, because the '/' split breaks
			// '///' into empty parts.
			Match matchConditions = ConditionsRegRex.Match(parameters);
			if (matchConditions.Success)
			{
				string conditions = matchConditions.Groups["Conditions"].Value;
				// Placeholders are replaced in the condition text as well.
				conditions = setupIniFileParser.ReplacePlaceholder(conditions.TrimManipulationCharactersAndWhiteSpaces());
				fileManipulationAction.SetCondition(conditions);
			}
		}
	}
}
