using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaComparer;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{
  internal class XmlFileMadaImport
  {
    /// <summary>
    /// Does the XML import.
    /// </summary>
    /// <param name="xmlFileDict">The XML file dictionary.</param>
    /// <param name="complexMadaEntryList">The complex mada entry list.</param>
    /// <param name="configDirectory">The config directory of the machine.</param>
    /// <param name="compareOnly">if set to <c>true</c> [compare only].</param>
    /// <param name="diffList">The diff list.</param>
    /// <exception cref="System.ArgumentNullException">
    /// xmlFileDict
    /// or
    /// complexMadaEntryList
    /// </exception>
    [ExcludeFromAutomaticTest]
    internal static void DoXmlImport(Dictionary<string, IList<XmlFileEntry>> xmlFileDict, IList<XmlFileEntry> complexMadaEntryList, string configDirectory, bool compareOnly, IList<ParameterCompareData> diffList)
    {
      if(xmlFileDict == null)
      {
        throw new ArgumentNullException(nameof(xmlFileDict));
      }
      if(complexMadaEntryList == null)
      {
        throw new ArgumentNullException(nameof(complexMadaEntryList));
      }

      // Entries whose sub params are all resolved are gathered here, keyed by their resolved file,
      // and are read only after the loop.
      var complexFileDict = new Dictionary<string, IList<XmlFileEntry>>();
      // Each pass reads and empties xmlFileDict, and ProcessXmlEntries refills it with sub params
      // that have become resolvable, so the loop ends after a pass that adds nothing.
      do
      {
        // Open all xml files, evaluate the xpath expressions of the entries in the xmlFileDictionary and set the mada values.
        ProcessXmlFiles(xmlFileDict, complexMadaEntryList, configDirectory, compareOnly, diffList);

        // Iterate entries in xmlFileDict and complexMadaEntryList recursively. If an entry is found in which sub params are set
        // but not processed (by the processing in processXmlFiles), it will be processed. If all sub params of an entry are
        // processed this entry will be moved to xmlFileDict if it is a complex mada entry (or it is a sub param), else it will
        // be moved to complexFileDict. If an entry is set to be a sub param of another entry, the respective entry will be moved
        // to xmlFileDict because further processing is necessary.
        ProcessXmlEntries(xmlFileDict, complexFileDict, complexMadaEntryList);
      } while(xmlFileDict.Count != 0);
      foreach(var complexFile in complexFileDict)
      {
        string machPath = GetXmlFilePath(configDirectory, complexFile.Key);

        XmlDocument aDoc = new XmlDocument();
        aDoc.Load(machPath);

        XPathNavigator aNav = aDoc.CreateNavigator();
        foreach(var madaEntry in complexFile.Value)
        {
          object result = aNav.Evaluate(madaEntry.DataPath);
          XPathNodeIterator nodeIterator;
          string valueString;
          if((nodeIterator = result as XPathNodeIterator) != null)
          {
            // Complex entries need exactly one node or a string result. Zero or several nodes, or
            // a number or boolean result, end in the exception below.
            if(nodeIterator.Count != 1 || !nodeIterator.MoveNext() || nodeIterator.Current == null)
            {
              result = null;
            }
            else
            {
              result = nodeIterator.Current.Value;
            }
          }

          if((valueString = result as string) == null)
          {
            throw new SafetyConfigException(string.Format(CultureInfo.InvariantCulture, "Could not match xPath expression '{0}' in XML file '{1}' from machine data parameter with id '{2}'.",
              madaEntry.DataPath, machPath, madaEntry.ValueData.Parameter.Id));
          }

          if(compareOnly)
          {
            CompareMadaParameterValue(madaEntry, valueString, diffList);
          }
          else
          {
            SetMadaParameterValue(madaEntry, valueString);
          }
        }        
      }
    }

    /// <summary>
    /// Compares the mada parameter value.
    /// </summary>
    /// <param name="madaEntry">The mada entry.</param>
    /// <param name="valueString">The value string.</param>
    /// <param name="diffList">The diff list.</param>
    /// <exception cref="SafetyConfigException">Could not match value '{1}' for parameter with id '{0}'.</exception>
    private static void CompareMadaParameterValue(XmlFileEntry madaEntry, string valueString, ICollection<ParameterCompareData> diffList)
    {
      // Only the "value" group is compared, and a mismatch throws instead of falling back to the
      // default.
      if(madaEntry.Expression != null)
      {
        var m = madaEntry.Expression.Match(valueString);
        if(m.Success)
        {
          MachineDataComparer.CompareValue(madaEntry.ValueData, m.Groups["value"].Value, diffList);
        }
        else
        {
          throw new SafetyConfigException(string.Format(CultureInfo.InvariantCulture, "Could not match value '{1}' for parameter with id '{0}'.", madaEntry.ValueData.Parameter.Id, valueString));
        }
      }
      else
      {
        MachineDataComparer.CompareValue(madaEntry.ValueData, valueString, diffList);
      }
    }

    /// <summary>
    /// Return the xml file path.
    /// </summary>
    /// <param name="configDirectory">The config directory of the machine.</param>
    /// <param name="relativePath">The relative path.</param>
    private static string GetXmlFilePath(string configDirectory, string relativePath)
    {
      // A missing "User..." path is retried as "System...", so "UserCfg/a.xml" becomes
      // "SystemCfg/a.xml". The message always names the first path tried.
      string machPath = Path.Combine(configDirectory, relativePath);
      string machPathOriginal = machPath;
      
      if(File.Exists(machPath))
      {
        return machPath;
      }

      if(relativePath.StartsWith("User"))
      {
        machPath = Path.Combine(configDirectory, "System" + relativePath.Substring(4));

        if(File.Exists(machPath))
        {
          return machPath;
        }
      }

      throw new SafetyConfigException("Could not find machine data file: " + machPathOriginal);
    }

    /// <summary>
    /// Processes the XML entries.
    /// </summary>
    /// <param name="xmlFileDict">The XML file dictionary.</param>
    /// <param name="complexFileDict">The complex file dictionary.</param>
    /// <param name="entries">The entries.</param>
    private static void ProcessXmlEntries(Dictionary<string, IList<XmlFileEntry>> xmlFileDict, Dictionary<string, IList<XmlFileEntry>> complexFileDict, IEnumerable<XmlFileEntry> entries)
    {
      // The method recurses before checking the entry itself, so nested sub params are resolved
      // before their parent.
      foreach(var entry in entries)
      {
        if(entry.SubParams == null || entry.IsProcessed)
        {
          continue;
        }

        ProcessXmlEntries(xmlFileDict, complexFileDict, entry.SubParams);

        bool allSubParamsProcessed = entry.SubParams.All(subParam => subParam.IsProcessed);
        // Placeholder "{i}" refers to sub param i. It is replaced in Value, the file key, when
        // present there, and otherwise in DataPath. With Value "Cfg/{0}.xml" and sub param 0
        // "Ax1", the key becomes "Cfg/Ax1.xml".
        if(allSubParamsProcessed && entry.Value != null)
        {
          for(int i = 0; i < entry.SubParams.Count; i++)
          {
            XmlFileEntry subParam = entry.SubParams[i];
            string subPathDef = "{" + i + "}";
            string newValue = entry.Value.Replace(subPathDef, subParam.Value);
            if(newValue == entry.Value)
            {
              // Only sub path
              entry.DataPath = entry.DataPath.Replace(subPathDef, entry.SubParams[i].Value);
            }
            else
            {
              // xPath part, still need xml keyword
              entry.Value = newValue;
            }
          }

          // The entry is marked processed so that later passes skip it at the check above.
          entry.IsProcessed = true;
        }
        if(allSubParamsProcessed && entry.Value != null)
        {
          // A resolved sub param is queued again under its resolved file, with Value and
          // IsProcessed cleared. The next pass then reads it and stores the fresh value for its
          // own root.
          if(entry.IsSubParam)
          {
            if(!xmlFileDict.ContainsKey(entry.Value))
            {
              xmlFileDict.Add(entry.Value, new List<XmlFileEntry>());
            }
            xmlFileDict[entry.Value].Add(entry);
            entry.Value = null;
            entry.IsProcessed = false;
          }
          else
          {
            // A top-level entry is read in the final phase from its resolved file.
            if(!complexFileDict.ContainsKey(entry.Value))
            {
              complexFileDict.Add(entry.Value, new List<XmlFileEntry>());
            }
            complexFileDict[entry.Value].Add(entry);
          }
        }
      }
    }

    /// <summary>
    /// Processes XML files.
    /// </summary>
    /// <param name="xmlFileDict">The XML file dictionary.</param>
    /// <param name="complexMadaEntryList">The complex mada entry list.</param>
    /// <param name="configDirectory">The config directory of the machine.</param>
    /// <param name="compareOnly">if set to <c>true</c> [compare only].</param>
    /// <param name="diffList">The diff list.</param>
    /// <exception cref="System.ArgumentNullException">
    /// xmlFileDict
    /// or
    /// complexMadaEntryList
    /// </exception>
    [ExcludeFromAutomaticTest]
    private static void ProcessXmlFiles(Dictionary<string, IList<XmlFileEntry>> xmlFileDict, IList<XmlFileEntry> complexMadaEntryList, string configDirectory, bool compareOnly, ICollection<ParameterCompareData> diffList)
    {
      if (xmlFileDict == null)
      {
        throw new ArgumentNullException(nameof(xmlFileDict));
      }

      if (complexMadaEntryList == null)
      {
        throw new ArgumentNullException(nameof(complexMadaEntryList));
      }

      foreach(var xmlFile in xmlFileDict)
      {
        string machPath = GetXmlFilePath(configDirectory, xmlFile.Key);

        XmlDocument aDoc = new XmlDocument();
        aDoc.Load(machPath);

        XPathNavigator aNav = aDoc.CreateNavigator();
        foreach (var madaEntry in xmlFile.Value)
        {
          object result = aNav.Evaluate(madaEntry.DataPath);
          string valueString;
          // Unlike the final phase, several nodes yield the first one, and a number or boolean is
          // converted with the invariant culture, for example 2.5 to "2.5". No node gives null.
          if(result is XPathNodeIterator)
          {
            var nodeIterator = (XPathNodeIterator) result;
            if(nodeIterator.Count == 0)
            {
              valueString = null;
            }
            else
            {
              nodeIterator.MoveNext();
              valueString = nodeIterator.Current.Value;
            }
          }
          else
          {
            valueString = Convert.ToString(result, CultureInfo.InvariantCulture);
          }

          // A missing value falls back to the default of the top-level entry instead of raising a
          // match error.
          if(valueString == null)
          {
            XmlFileEntry correspondingMadaEntry;
            if(madaEntry.IsSubParam)
            {
              correspondingMadaEntry = madaEntry.Root;
              // The default is used without passing through the expression, and removing the root
              // from the list keeps ProcessXmlEntries from visiting it again.
              correspondingMadaEntry.Expression = null; 
              complexMadaEntryList.Remove(correspondingMadaEntry);
            }
            else
            {
              correspondingMadaEntry = madaEntry;
              correspondingMadaEntry.Expression = null;
            }

            if(compareOnly)
            {
              CompareMadaParameterValue(correspondingMadaEntry, correspondingMadaEntry.ValueData.DefaultValueString, diffList);
            }
            else
            {
              SetMadaParameterValue(correspondingMadaEntry, correspondingMadaEntry.ValueData.DefaultValueString);
            }
          }
          else if(madaEntry.IsSubParam)
          {
            // A sub param value is only stored here; it reaches the parameter through substitution
            // into its root.
            madaEntry.Value = valueString;
            madaEntry.IsProcessed = true;
          }
          else
          {
            if(compareOnly)
            {
              CompareMadaParameterValue(madaEntry, valueString, diffList);
            }
            else
            {
              SetMadaParameterValue(madaEntry, valueString);
            }
          }
        }        
      }

      // The dictionary is emptied so the do loop can end unless ProcessXmlEntries queues more
      // entries.
      xmlFileDict.Clear();
    }

    /// <summary>
    /// Sets the mada parameter value.
    /// </summary>
    /// <param name="madaEntry">The mada entry.</param>
    /// <param name="valueString">The value string.</param>
    /// <exception cref="SafetyConfigException">Could not match regular expression in tag of parameter '{0}'.</exception>
    private static void SetMadaParameterValue(XmlFileEntry madaEntry, string valueString)
    {
      // A mismatch throws here rather than falling back to the default.
      if(madaEntry.Expression != null)
      {
        var m = madaEntry.Expression.Match(valueString);
        if(m.Success)
        {
          MadaParameter.SetValue(madaEntry.ValueData, m.Groups["value"].Value);
        }
        else
        {
          throw new SafetyConfigException(string.Format(CultureInfo.InvariantCulture, "Could not match regular expression in tag of parameter '{0}'.", madaEntry.ValueData.Parameter.Id));
        }
      }
      else
      {
        MadaParameter.SetValue(madaEntry.ValueData, valueString);
      }     
    }
  }
}
