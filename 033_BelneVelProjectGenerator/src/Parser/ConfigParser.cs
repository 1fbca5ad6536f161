/*
 * Loads a SettingsContract from a settings file and chooses the format by extension, regardless of
 * case. A ".xml" file goes to DataContractSerializerHelper, a ".ini" file is read as text and
 * scanned with a regex, and any other extension throws InvalidSettingsFile. In the ini path every
 * "name = value;" line is matched, and values for a fixed set of names are copied to the contract.
 * Other names are ignored.
 */
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.ProjectGenerator.Parser
{
    /// <summary>
    /// initialization file parser
    /// </summary>
    internal class ConfigParser : LightWeightService, IParser
    {
        #region construction
        /// <summary>
        /// constructor
        /// </summary>
        public ConfigParser()
        {
        }
        #endregion
        public T Parse<T>(string fileName) where T : class
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName");
            }

            // Only SettingsContract is accepted as T, so the final cast returns the parsed object.
            if (typeof(SettingsContract) != typeof(T))
            {
                throw new ArgumentOutOfRangeException("Wrong type parameter", "T");
            }

            if (!File.Exists(fileName))
            {
                throw MessageHelper.CreateException(ExceptionSource.ExternalOperation, ProjectGeneratorErrorCode.ConfigFileNotFound, fileName);
            }

            SettingsContract parameter = null;
            if (fileName.ToLower().EndsWith(".xml"))
            {
                parameter = ParseXmlFile(fileName);
            }
            else if (fileName.ToLower().EndsWith(".ini"))
            {
                string content = ReadFile(fileName);
                parameter = ParseString(content);
            }
            else
            {
                throw MessageHelper.CreateException(ExceptionSource.OperationCancelled, ProjectGeneratorErrorCode.InvalidSettingsFile, fileName);
            }

            // A null result from either branch is also reported as an invalid settings file.
            if (parameter == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.OperationCancelled, ProjectGeneratorErrorCode.InvalidSettingsFile, fileName);
            }

            return parameter as T;
        }
        #region Private Stuff
        /// <summary>
        /// Multiline makes ^ and $ work per line, and the name is a single run of non-whitespace.
        /// The greedy value reaches up to the last ";" on the line and the rest is ignored, so
        /// "loggpfad = C:\log ;x" yields "C:\log " with its trailing space. A line without ";" is
        /// not matched.
        /// </summary>
        private static readonly Regex MyRegex = new Regex(
            @"^\s* (?<name> \S+) \s* = \s* (?<value> .+)\s*;.*$",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
        /// <summary>
        /// if file exists then read all of it otherwise exit
        /// </summary>
        /// <param name="fileName">relative or absolute file name</param>
        /// <returns>complete content of the file or empty string</returns>
        private static string ReadFile(string fileName)
        {
            // Existence is checked again here and throws the same ConfigFileNotFound as Parse.
            var file = new FileInfo(fileName);
            string result;
            if (file.Exists)
            {
              
                using (StreamReader sr = file.OpenText())
                {
                    result = sr.ReadToEnd();
                }
            }
            else
            {
                throw MessageHelper.CreateException(ExceptionSource.ExternalOperation, ProjectGeneratorErrorCode.ConfigFileNotFound, fileName);
            }

            return result;
        }

        internal SettingsContract ParseString(string iniContent)
        {
            MatchCollection matches = MyRegex.Matches(iniContent);
            SettingsContract result = new SettingsContract();
            foreach (Match match in matches)
            {
                // A trailing "_" is dropped, so "loggpfad_" and "loggpfad" set the same property.
                // The switch compares case-sensitively even though the regex ignores case, so
                // "LoggPfad" is skipped.
                string name = match.Groups["name"].Value.TrimEnd('_');
                string value = match.Groups["value"].Value;
                // When a name appears more than once, the last line wins. For the two csv path
                // names, each occurrence replaces the collection with a single-element one.
                switch (name)
                {
                    case "WoVOutPfad":
                        result.WoVOutPath = value;
                        break;
                    case "loggpfad":
                        result.LogPath = value;
                        break;
                    case "bsicsvpfad":
                        result.AdditionalBsiCsvPaths = new BsiCsvPaths(new[] { value });
                        break;
                    case "atdcsvpfad":
                        result.AdditionalAtdCsvPaths = new AtdCsvPaths(new[] { value });
                        break;
                    case "mappingpfad":
                        result.MappingPath = value;
                        break;
                    case "ExtFilePath":
                        result.ExtFilePath = value;
                        break;
                    case "CatalogPath":
                        result.CatalogPath = value;
                        break;
                    case "KSSRoot":
                        result.KSSRoot = value;
                        break;
                    case "MadaPath":
                        result.MadaPath = value;
                        break;
                    case "KRCSetup":
                        result.KRCSetup = value;
                        break;
                }
            }

            return result;
        }

        internal SettingsContract ParseXmlFile(string fileName)
        {
            return DataContractSerializerHelper.DeserializeFromFile<SettingsContract>(fileName);
        }
        #endregion
    }
}
