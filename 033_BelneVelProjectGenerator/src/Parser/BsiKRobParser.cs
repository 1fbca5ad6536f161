using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using System;
using System.Text.RegularExpressions;
using System.IO;

namespace BelneVel.ProjectGenerator.Parser
{
    /// <summary>
    /// Reads robot parts lines from a robot BSI file; only BsiKRobParameter is accepted as T.
    /// </summary>
    public class BsiKRobParser : LightWeightService, IParser
    {
        #region Construction

        public BsiKRobParser(IServiceProvider serviceProvider) 
            : base(serviceProvider)
        {
        }

        #endregion

        #region IBsiParser

        public T Parse<T>(string fileName) where T : class
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(nameof(fileName));
            }

            if (typeof(BsiKRobParameter) != typeof(T))
            {
                throw new ArgumentOutOfRangeException(nameof(fileName), "Wrong parameter type!");
            }

            FileInfo fileInfo = new FileInfo(fileName);
            if (!fileInfo.Exists)
            {
                throw MessageHelper.CreateException(ExceptionSource.ExternalOperation, ProjectGeneratorErrorCode.ConfigFileNotFound, fileName);
            }

            return ParseFile(fileInfo) as T;
        }
        #endregion

        #region Private Stuff
        /// <summary>
        /// The Id is any field, the article number is digits with optional trailing whitespace, and
        /// the description is non-empty. Any further fields are allowed.
        /// </summary>
        private static readonly Regex ValidBsiRobotComponentLine = new Regex(@"^
                                                         (?<Id>[^;]+);
                                                         (?<ArticleNumber>\d+)(\s*);
                                                         (?<Description>[^;]+);
                                                         (.*;)*.*$",
                                                            RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Read string and looking if it matches the one line pattern of the BSI robot file format
        /// </summary>
        /// <param name="line">One Line in the BSI robot File</param>
        /// <returns>Return one item of BSI robot file or NULL.</returns>
        internal static PartsListItem ParseRobotComponentLine(string line)
        {
            PartsListItem result = null;

            Match match = ValidBsiRobotComponentLine.Match(line);
            if (match.Success)
            {
                result = new PartsListItem
                {
                    Id = match.Groups["Id"].Value,
                    ArticleNumber = match.Groups["ArticleNumber"].Value,
                    Description = match.Groups["Description"].Value
                };
            }

            return result;
        }

        /// <summary>
        /// Parses the specific BSI robot (C4/C5) file 
        /// The HEADER is not parsed cause robot informations are not needed (some empty fields can cause an exception)
        /// </summary>
        /// <param name="fileInfo">Name of selected file</param>
        /// <returns>Returns filled BSIKRobParameter</returns>
        internal BsiKRobParameter ParseFile(FileInfo fileInfo)
        {
            // create an instance of BSIkRobParameter
            var parameter = new BsiKRobParameter();
            using (StreamReader sr = new StreamReader(fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // At the End_of_header marker, anything collected so far is dropped and
                    // reading goes on with the lines after it.
                    if (HeaderEndReached(line))
                    {
                        // robot data cannot be at header
                        parameter.RobotPartsList.Clear();
                        continue;
                    }

                    // Lines that do not fit the layout are skipped without error.
                    PartsListItem result = ParseRobotComponentLine(line);
                    if (result != null)
                    {
                        parameter.RobotPartsList.Add(result);
                    }
                }
            }
            return parameter;
        }

        /// <summary>
        /// Determines whether the line marks the end of the header.
        /// </summary>
        private static bool HeaderEndReached(string line)
        {
            return line.StartsWith("End_of_header", System.StringComparison.InvariantCultureIgnoreCase);
        }
    } 
    #endregion
}
