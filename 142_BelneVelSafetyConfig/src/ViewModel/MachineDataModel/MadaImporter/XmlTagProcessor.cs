/*
 * Turns the tag expression of one machine data parameter into either an immediate value or a
 * queued file lookup. A tag is a quoted file path, a semicolon and a backslash-separated data
 * path, optionally followed by a [Regexp]...[/Regexp] pattern and by parenthesized sub-expressions
 * separated by commas. An empty file path reads a Denavit-Hartenberg array by reflection and
 * compares or sets the value at once. A .dat path is queued in the dat dictionary. Any other path
 * becomes an XmlFileEntry, queued per file or, when it has sub-expressions, processed recursively
 * as a complex entry whose children share the same value data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Resources;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaComparer;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{
    internal class XmlTagProcessor
    {
        /// <summary>
        /// compareOnly selects between reporting into diffList and setting the value, and diffList
        /// is used only on the DH path here; parentExp and rootExp are null for a top-level tag and
        /// set by the recursive call for sub-expressions.
        /// </summary>
        [ExcludeFromAutomaticTest]
        internal static void ProcessExpression(IInternalValueData valueData, DhParamData denavitHartenbergData, string tagExp, XmlFileEntry parentExp, XmlFileEntry rootExp, Dictionary<string, Regex> regExDict, Dictionary<string, IList<XmlFileEntry>> xmlFileDict, Dictionary<string, Dictionary<string, IList<DatFileEntry>>> datFileDict, IList<XmlFileEntry> complexMadaEntryList, bool compareOnly, ICollection<ParameterCompareData> diffList)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException("valueData");
            }

            if (!String.IsNullOrEmpty(tagExp))
            {
                Match m = TagExpPattern.Match(tagExp);
                if (!m.Success)
                {
                    throw new SafetyConfigException(String.Format(CultureInfo.InvariantCulture, "Invalid tag attribute in machine data parameter with id '{0}': '{1}'", valueData.Parameter.Id, valueData.Parameter.Tag));
                }

                String filePath = m.Groups["filePath"].Value;
                String dataPathString = m.Groups["dataPath"].Value;
                // Empty segments are dropped, so the tag "";DH_a\2 yields filePath "" and dataPath
                // ["DH_a", "2"].
                String[] dataPath = dataPathString.Split(new[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

                // Get value from DenavitHartenberg kinematics via reflection
                if (filePath.Length == 0)
                {
                    if (denavitHartenbergData == null)
                    {
                        return;
                    }
                    // The first segment must name a DhParamData property exactly, since
                    // GetProperty is case-sensitive, and the second must be an integer index.
                    PropertyInfo dhPropInfo = denavitHartenbergData.GetType().GetProperty(dataPath[0]);
                    if (dhPropInfo == null)
                    {
                        throw new SafetyConfigException(String.Format(CultureInfo.InvariantCulture, "Invalid tag attribute in machine data parameter with id '{0}': No external property '{1}' found!", valueData.Parameter.Id, dataPath[0]));
                    }
                    int index;
                    if (!Int32.TryParse(dataPath[1], out index))
                    {
                        throw new SafetyConfigException(String.Format(CultureInfo.InvariantCulture, "Invalid tag attribute in machine data parameter with id '{0}': Invalid tag parameter '{1}'!", valueData.Parameter.Id, dataPath[1]));
                    }
                    var dataPathArray = (Array)dhPropInfo.GetValue(denavitHartenbergData, null);
                    // An index past the end of the array falls back to the parameter's default
                    // value, e.g. index 6 on a 6-element array.
                    double dblValue = index < dataPathArray.Length ? (double) dataPathArray.GetValue(index) : (double)valueData.Parameter.DefaultValue;

                    // The cast requires DH-tagged parameters to be DoubleValueData; the value is
                    // rounded to their accuracy before it is compared or set.
                    var doubleValueData = (DoubleValueData)valueData;
                    if (doubleValueData != null)
                    {
                        dblValue = dblValue.RoundNumber(doubleValueData.Accuracy);
                    }

                    if (compareOnly)
                    {
                        MachineDataComparer.CompareValue(valueData, dblValue.ToString(CultureInfo.InvariantCulture), diffList);
                    }
                    else
                    {
                        MadaParameter.SetValue(valueData, dblValue.ToString(CultureInfo.InvariantCulture));
                    }
                    return;
                }

                // The extension test ignores case, so .DAT also counts.
                if (Path.GetExtension(filePath).ToLowerInvariant() == ".dat")
                {
                    // A dat tag needs one or two path segments; none or more than two raises an
                    // exception.
                    if (dataPath.Length == 0 || dataPath.Length > 2)
                    {
                        throw new SafetyConfigException(String.Format(CultureInfo.InvariantCulture, "Invalid tag attribute in machine data parameter with id '{0}': Invalid tag parameter length '{1}'!", valueData.Parameter.Id, dataPath.Length));
                    }

                    // Insert new unknown dat files to dictionary
                    if (!datFileDict.ContainsKey(filePath))
                    {
                        datFileDict.Add(filePath, new Dictionary<string, IList<DatFileEntry>>());
                    }

                    IList<DatFileEntry> entryList;
                    // Insert new unknown dat expressions to dictionary
                    if (datFileDict[filePath].ContainsKey(dataPath[0]))
                    {
                        entryList = datFileDict[filePath][dataPath[0]];
                    }
                    else
                    {
                        entryList = new List<DatFileEntry>(2);
                        datFileDict[filePath].Add(dataPath[0], entryList);
                    }

                    // Add to list
                    if (dataPath.Length == 2)
                    {
                        entryList.Add(new DatFileEntry(dataPath[1], valueData));
                    }
                    else
                    {
                        entryList.Add(new DatFileEntry(null, valueData));
                    }

                    return;
                }

                // new file entry
                var entry = new XmlFileEntry(dataPathString, valueData, rootExp ?? parentExp);

                // if we are child of a complex mada then link with parent
                parentExp?.SubParams.Add(entry);

                // Regex objects are shared by pattern text through regExDict, so a pattern
                // repeated across many tags is built once.
                if (m.Groups["regExp"].Captures.Count > 0)
                {
                    String regExP = m.Groups["regExp"].Value;

                    if (!regExDict.ContainsKey(regExP))
                    {
                        entry.Expression = new Regex(regExP, RegexOptions.None);
                        regExDict.Add(regExP, entry.Expression);
                    }
                    else
                    {
                        entry.Expression = regExDict[regExP];
                    }
                }

                CaptureCollection cParamExpСollection = m.Groups["paramExp"].Captures;
                int iParamExpCount = cParamExpСollection.Count;
                // Each paramExp capture is one parenthesized sub-expression, processed with this
                // entry as parent; the complex entry keeps its file path in Value and goes to
                // complexMadaEntryList, after its children, instead of the per-file xml queue.
                if (iParamExpCount > 0) // handle complex mada
                {
                    entry.SubParams = new List<XmlFileEntry>(iParamExpCount);
                    for (int i = 0; i < iParamExpCount; i++)
                    {
                        ProcessExpression(valueData, denavitHartenbergData, cParamExpСollection[i].Value, entry, rootExp ?? entry, regExDict, xmlFileDict, datFileDict, complexMadaEntryList, compareOnly, diffList);
                    }
                    entry.Value = filePath;
                    complexMadaEntryList.Add(entry);
                }
                else
                {
                    // Simple xml entries are queued per file path for the later xml import.
                    if (!xmlFileDict.ContainsKey(filePath))
                    {
                        xmlFileDict.Add(filePath, new List<XmlFileEntry>());
                    }
                    xmlFileDict[filePath].Add(entry);
                }
            }
            else
            {
                // A parameter without a tag is only traced at verbose level and keeps its value.
                String message = String.Format(CultureInfo.InvariantCulture, "Ignored parameter with id '{0}' because of missing tag!", valueData.Parameter.Id);
                SCHelpers.Trace.WriteLine(TraceEventType.Verbose, message);
            }
        }

        /// <summary>
        /// dataPath stops at the next semicolon; the balancing group BrcDepth counts nested
        /// parentheses inside each sub-expression, and the final conditional fails the match if
        /// they do not balance.
        /// </summary>
        private static readonly Regex TagExpPattern = new Regex(@"""(?<filePath>[^""]*)"";(?<dataPath>[^;]+)(?:;\[Regexp\](?<regExp>.+?)\[/Regexp\])?(?:;\((?<paramExp>(?>\((?<BrcDepth>)|\)(?<-BrcDepth>)|""[^""]|\[Regexp\]\[/Regexp\]|.?)*(?(BrcDepth)(?!)))\)(?:,\((?<paramExp>(?>\((?<BrcDepth>)|\)(?<-BrcDepth>)|""[^""]|\[Regexp\]\[/Regexp\]|.?)*(?(BrcDepth)(?!)))\))*)?", RegexOptions.CultureInvariant | RegexOptions.Compiled);
    }
}
