/*
 * Reads machine data values from text files and either writes them into parameter value data or
 * compares them with it, adding differences to the diff list. The nested dictionary maps a file
 * path, relative to the data directory, to variable names that include the leading '$', each with
 * its list of entries. Each line of the form $NAME=value;rest is matched by name, and each entry
 * takes the whole value, one bit of a 'B byte literal, or one named field of a struct literal. A
 * second pass handles entries the file pass did not mark as processed: it uses the parameter's
 * default value and traces a warning.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using static BelneVel.SafetyConfig.Common.SCHelpers;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaComparer;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{
  /// <summary>
  /// Imports machine data from dat files.
  /// </summary>
  internal class DatFileMadaImport
  {
    /// <summary>
    /// Regular expression to match struct pattern.
    /// </summary>
    private static readonly Regex StructPattern = new Regex(@"\s*\{\s*(?<name>\w{1,24})\s+(?<value>[^(\s|,)]+)\s*(,\s*(?<name>\w{1,24})\s+(?<value>[^(\s|,)]+)\s*)*\}\s*(?:;.*)?",
                                                            RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Processes the files.
    /// </summary>
    /// <param name="datFileDict">The dat file dict.</param>
    /// <param name="dataDirectory">Data directory of the machine.</param>
    /// <param name="compareOnly">if set to <c>true</c> [compare only].</param>
    /// <param name="diffList">The diff list.</param>
    [ExcludeFromAutomaticTest]
    internal static void ProcessFiles(Dictionary<string, Dictionary<string, IList<DatFileEntry>>> datFileDict, string dataDirectory, bool compareOnly, IList<ParameterCompareData> diffList)
    {
      // Each file is opened once and read line by line; the path is the dictionary key combined
      // with the data directory.
      foreach (var datFile in datFileDict)
      {
        using (StreamReader sr = new StreamReader(Path.Combine(dataDirectory, datFile.Key)))
        {
          string line;
          while ((line = sr.ReadLine()) != null)
          {
            int nameBegin = line.IndexOf("$", StringComparison.Ordinal);
            int nameEnd = line.IndexOf("=", StringComparison.Ordinal);
            // Skips lines that lack a '$', lack an '=', or have the '=' before the '$'.
            if(nameBegin == -1 || nameEnd == -1 || nameBegin >= nameEnd)
            {
              continue;
            }

            // The name runs from the '$' up to, but not including, the '=' and is not trimmed, so
            // "$TOOL = 5" yields "$TOOL " with its trailing space, and the dictionary key must
            // match that exactly.
            var name = line.Substring(nameBegin, nameEnd - nameBegin);
            if(!datFile.Value.ContainsKey(name))
            {
              continue;
            }

            var madaEntries = datFile.Value[name];
            var endOfValue = line.IndexOf(";", StringComparison.Ordinal);
            // A ';' ahead of the '=' makes the line be skipped; a ';' after it ends the value.
            if(endOfValue != -1 && endOfValue < nameEnd)
            {
              continue;
            }

            // Example: "$X=12 ;note" gives "12 ", trimmed to "12"; with no ';' the rest of the
            // line after '=' is taken.
            string valueString = endOfValue == -1 ? line.Substring(nameEnd + 1) : line.Substring(nameEnd + 1, endOfValue - nameEnd - 1);
            valueString = valueString.Trim();
            foreach(var madaEntry in madaEntries)
            {
              // A null DataPath means the entry takes the whole value string.
              if(madaEntry.DataPath == null)
              {
                if(compareOnly)
                {
                  MachineDataComparer.CompareValue(madaEntry.ValueData, valueString, diffList);
                }
                else
                {
                  MadaParameter.SetValue(madaEntry.ValueData, valueString);
                }

                madaEntry.IsProcessed = true;
                continue;
              }

              // For a 'B literal, DataPath holds a bit position, and the entry receives the single
              // '0' or '1' at that position.
              if(valueString.StartsWith("'B"))
              {
                // value is byte in binary format
                var index = valueString.Trim(new[]{'\''}).Substring(1).PadLeft(8, '0');
                var arrayIndex = int.Parse(madaEntry.DataPath, CultureInfo.InvariantCulture);
                // Example: "'B101'" becomes "B101", then "101", then "00000101"; with DataPath "3"
                // this reads Substring(5, 1), which is "1". Position 1 is the last character and
                // position 8 the first.
                var indexValue = index.Substring(8 - arrayIndex, 1);
                if(compareOnly)
                {
                  MachineDataComparer.CompareValue(madaEntry.ValueData, indexValue, diffList);
                }
                else
                {
                  MadaParameter.SetValue(madaEntry.ValueData, indexValue);
                }

                madaEntry.IsProcessed = true;
                continue;
              }

              Match structMatch = StructPattern.Match(valueString);
              if(structMatch.Success)
              {
                // The name and value groups capture once per field in the same order, so the i-th
                // name pairs with the i-th value, e.g. "{A 1, B 2}" with DataPath "B" yields "2".
                var nameCaptures = structMatch.Groups["name"].Captures;
                for(int i = 0; i < nameCaptures.Count; i++)
                {
                  // If no field name equals DataPath, the entry stays unprocessed and gets its
                  // default in the second pass.
                  if(nameCaptures[i].Value != madaEntry.DataPath)
                  {
                    continue;
                  }

                  var valueGroup = structMatch.Groups["value"];
                  if(compareOnly)
                  {
                    MachineDataComparer.CompareValue(madaEntry.ValueData, valueGroup.Captures[i].Value, diffList);
                  }
                  else
                  {
                    MadaParameter.SetValue(madaEntry.ValueData, valueGroup.Captures[i].Value);
                  }

                  madaEntry.IsProcessed = true;
                  break;
                }
              }
              else
              {
                // A value that is neither whole, 'B nor a struct throws, which stops the whole
                // import.
                throw new SafetyConfigException(String.Format(CultureInfo.InvariantCulture, "Invalid struct field pattern in variable '{0}', referenced by parameter with id '{1}'.", name, madaEntry.ValueData.Parameter.Id));
              }
            }
          }
        }
      }

      // Parameters which have not been processed
      // -> set to default value and add information entry!
      foreach (var datFile in datFileDict)
      {
        // Entries whose variable never appeared in any file, or whose struct field was not found,
        // are still unprocessed here.
        var nonProcessedEntries = datFile.Value.Values;
        foreach(var madaEntries in nonProcessedEntries)
        {
          foreach(var madaEntry in madaEntries)
          {
            if(madaEntry.IsProcessed)
            {
              continue;
            }

            string message;
            if(compareOnly)
            {
              MachineDataComparer.CompareValue(madaEntry.ValueData, madaEntry.ValueData.DefaultValueString, diffList);
              message = string.Format(CultureInfo.InvariantCulture, "Machine data parameter with id '{0}' was not found, expected value is the default value!", madaEntry.ValueData.Parameter.Id);
            }
            else
            {
              MadaParameter.SetValue(madaEntry.ValueData, madaEntry.ValueData.DefaultValueString);
              message = string.Format(CultureInfo.InvariantCulture, "Machine data parameter with id '{0}' was not found and set to the default value!", madaEntry.ValueData.Parameter.Id);
            }

            // The missing parameter is only traced as a warning and does not stop the import.
            SCHelpers.Trace.WriteLine(TraceEventType.Warning, message);
          }
        }
      }
    }
  }
}
