/*
 * Reads a semicolon-separated cabinet BSI file into a BsiCabinetParameter. Parse checks the file
 * name, the requested result type and that the file exists. ParseFile then reads line by line and
 * ignores everything up to and including the first line that starts with "End_of_header". Each
 * later line is first tried as a controller assignment, which adds a ControllerReference;
 * otherwise it is tried as a controller item and as a cabinet item. Controller items are held back
 * until the whole file is read and then attached to the controller with the same number, so an
 * assignment line may come after its items.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExceptionHandling;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.ProjectGenerator.Parser
{
    /// <summary>
    /// Parser of csv cabinet BSI file (C5) and storing its content to <see cref="BsiCabinetParameter" />.
    /// </summary>
    public class BsiC5CabinetParser : IBsiParser
    {
        /// <summary>
        /// Parse C5 cabinet csv BSI file content and return parameter of given BSI file.
        /// </summary>
        /// <typeparam name="T">The result type.</typeparam>
        /// <param name="fileName">Name of a csv file.</param>
        /// <returns>Instance of BsiCabinetParameter.</returns>
        public T Parse<T>([NotNull] string fileName)
            where T : class
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(fileName));
            }

            // Only BsiCabinetParameter is accepted as T, so the final "as T" cast yields the
            // parsed object and not null.
            if (typeof(BsiCabinetParameter) != typeof(T))
            {
                throw new ArgumentOutOfRangeException(nameof(T));
            }

            FileInfo fileInfo = new FileInfo(fileName);

            // Checking existence first turns a missing file into the project's ConfigFileNotFound
            // exception instead of an error from opening it.
            if (!fileInfo.Exists)
            {
                throw MessageHelper.CreateException(ExceptionSource.ExternalOperation, ProjectGeneratorErrorCode.ConfigFileNotFound, fileName);
            }

            return ParseFile(fileInfo) as T;
        }

        /// <summary>
        /// A cabinet item line starts with uppercase letters, "_", a part without "_", "_" and
        /// exactly four digits, and ";" closes that first field. Next come a description field and
        /// a three-digit minor id field. The last field's leading digits, plus at most one
        /// whitespace, become the article number, and the rest of that field becomes the
        /// description value; anything after it is ignored.
        /// </summary>
        private static readonly Regex ValidCabinetItemBsiLine = new Regex(
            @"^
                                                         (?<Prefix1>[A-Z]+)_
                                                         (?<Prefix2>[^_]+)_
                                                         (?<MajorId>[\d]{4});
                                                         (?<Description>[^;]+);
                                                         (?<MinorId>\d{3});
                                                         (?<ArticleNumber>[\d]*[\s]?)
                                                         (?<DescriptionValue>[^;]+)
                                                         .*$",
            RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Same layout as the cabinet item pattern, except that the four-digit major id is followed
        /// by "_" and a single controller digit before the first ";". Because of that difference, a
        /// line matches at most one of the two item patterns.
        /// </summary>
        private static readonly Regex ValidControllerItemBsiLine = new Regex(
            @"^
                                                         (?<Prefix1>[A-Z]+)_
                                                         (?<Prefix2>[^_]+)_
                                                         (?<MajorId>[\d]{4})_
                                                         (?<ControllerIndex>[\d]{1});
                                                         (?<Description>[^;]+);
                                                         (?<MinorId>\d{3});
                                                         (?<ArticleNumber>[\d]*[\s]?)
                                                         (?<DescriptionValue>[^;]+)
                                                         .*$",
            RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// A controller assignment line starts with uppercase letters, "_", one controller digit,
        /// "_" and a suffix. A description field and two digit-only fields follow, and either digit
        /// field may be empty; each field ends with ";". The blank line inside the pattern is
        /// ignored under IgnorePatternWhitespace.
        /// </summary>
        private static readonly Regex ControllerIndexLine = new Regex(
            @"^
                                                         (?<Prefix1>[A-Z]+)_
                                                         (?<ControllerIndex>[\d]{1})_
                                                         (?<Suffix1>[^;]+);
                                                         (?<Description>[^;]+);
                                                         (?<Bsi11_1>[\d]*);
                                                         (?<Bsi11_2>[\d]*);

                                                         .*$",
            RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Kann Controller von Schrank BSI c5 erstellen
        /// </summary>
        internal static Tuple<int, PartsListItem> ParseControllerItemLine(string line)
        {
            // Null tells ParseFile that the line is not a controller item.
            Tuple<int, PartsListItem> tuple = null;

            Match match = ValidControllerItemBsiLine.Match(line);
            if (match.Success)
            {
                // The group is exactly one digit, so the number is always 0 to 9 and int.Parse
                // cannot fail here.
                var controllerNumber = int.Parse(match.Groups["ControllerIndex"].Value);
                // Id joins the major and minor ids with the minor's leading zeros removed: "0012"
                // and "005" give "0012.5", while "000" gives "0012." because TrimStart leaves an
                // empty string. Unlike cabinet items, the description holds only the value text.
                var controllerItem = new PartsListItem
                {
                    Id = $"{match.Groups["MajorId"].Value}.{match.Groups["MinorId"].Value.TrimStart('0')}",
                    ArticleNumber = match.Groups["ArticleNumber"].Value.Trim(),
                    Description = $"{match.Groups["DescriptionValue"].Value ?? string.Empty}",
                };
                // The controller number travels with the item so that ParseFile can attach it once
                // all controllers are known.
                tuple = new Tuple<int, PartsListItem>(controllerNumber, controllerItem);
            }

            return tuple;
        }

        internal static PartsListItem ParseCabinetItemLine(string line)
        {
            PartsListItem result = null;

            Match match = ValidCabinetItemBsiLine.Match(line);
            if (match.Success)
            {
                // Description joins both fields with " : ", so "Fan" and "Fan unit" give "Fan :
                // Fan unit". The Id is built the same way as for controller items.
                var cabinetItem = new PartsListItem
                {
                    Id = $"{match.Groups["MajorId"].Value}.{match.Groups["MinorId"].Value.TrimStart('0')}",
                    ArticleNumber = match.Groups["ArticleNumber"].Value.Trim(),
                    Description = $"{match.Groups["Description"]?.Value} : {match.Groups["DescriptionValue"]?.Value}"
                };
                result = cabinetItem;
            }

            return result;
        }

        internal BsiCabinetParameter ParseFile(FileInfo fileInfo)
        {
            // FileInfo.Name is the file name without its directory.
            var parameter = new BsiCabinetParameter(fileInfo.Name);
            // Controller items wait here because their controller may not have been read yet.
            List<Tuple<int, PartsListItem>> holdingList = new List<Tuple<int, PartsListItem>>();
            // FileShare.Read lets other readers open the file at the same time but blocks writers
            // while it is being read.
            using (StreamReader sr = new StreamReader(fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                // This flag stays false until the header end marker. The marker line itself is not
                // parsed, and a file without a marker yields an empty result.
                var read = false;
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (read)
                    {
                        // Assignment lines are checked first, so a line that matches the
                        // assignment pattern is never taken as a parts item.
                        ControllerReference con = ParserControllerNumberAssignementLine(line);
                        if (con != null)
                        {
                            parameter.CabinetControllers.Add(con);
                        }
                        else
                        {
                            // Both item parsers run, but their patterns exclude each other, so at
                            // most one of them adds the line.
                            Tuple<int, PartsListItem> item = ParseControllerItemLine(line);
                            if (item != null)
                            {
                                holdingList.Add(item);
                            }

                            var cabinetItem = ParseCabinetItemLine(line);
                            if (cabinetItem != null)
                            {
                                parameter.CabinetPartsList.Add(cabinetItem);
                            }
                        }
                    }
                    else
                        read = line.StartsWith("End_of_header", StringComparison.InvariantCultureIgnoreCase);
                }
            }

            foreach (Tuple<int, PartsListItem> controllerItem in holdingList)
            {
                var cc = from x in parameter.CabinetControllers
                         where (x.ControllerNumber == controllerItem.Item1)
                         select x;
                // Single throws InvalidOperationException when no assignment line, or more than
                // one, carries this controller number. Every controller item therefore needs
                // exactly one matching assignment.
                cc.Single().PartsList.Add(controllerItem.Item2);
            }

            return parameter;
        }

        internal static ControllerReference ParserControllerNumberAssignementLine(string line)
        {
            Match match = ControllerIndexLine.Match(line);
            if (match.Success)
            {
                string test = match.Groups["Bsi11_1"].Value;
                // The first digit field becomes the material number and is an empty string when
                // that field is empty. The controller digit always parses to 0 to 9.
                return new ControllerReference(int.Parse(match.Groups["ControllerIndex"].Value), test.Trim());
            }
            return null;
        }
    }
}
