/*
 * Builds tool calibration entries from INI data in the calibration archive. The archive is opened
 * through the external file and object store and parsed as an INI file. Each section whose name
 * contains "MotorDifference for Tool" becomes one entry with six parsed values, up to the
 * configured tool count. A summary entry is put first whenever such sections exist, and its
 * comment changes to executed once any section holds values. Without an external file the result
 * is empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Syritia.ObjectStore;

using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.IniParser;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;

namespace BelneVel.Inspection.RobotInfo.Logic
{
  public class CalibrationInformationDataProvider : IDataProvider<IEnumerable<CalibrationInformation>>
  {
    private readonly string calFilePath;
    private readonly IConfigDatDataProvider configDatDataProvider;
    private readonly Atoms.Device.IExternalFile externalFile;
    private readonly IObjectStore objectStore;

    public CalibrationInformationDataProvider(IConfigDatDataProvider configDatDataProvider,
                                              BelneVel.Atoms.Device.IExternalFile externalFile,
                                              IObjectStore objectStore)
    {
      this.configDatDataProvider = configDatDataProvider;
      this.externalFile = externalFile;
      this.objectStore = objectStore;
    }

    public IEnumerable<CalibrationInformation> GetData()
    {
      // With no external file there is no archive to read, so the result is an empty sequence.
      if (this.externalFile == null)
      {
        return Enumerable.Empty<CalibrationInformation>();
      }

      var toolCount = this.configDatDataProvider.GetToolsSize();

      var resultCalDataList = new List<CalibrationInformation>();

      // The list holds this same object, so changes made to its Comment in the loop show up in the
      // returned result.
      var instancesAreToolAdjusted = new CalibrationInformation
      {
        Name = Inspection.Properties.Resources.InstanceAdjustmentName,
        Comment = Inspection.Properties.Resources.FirstTimeAdjustmentNotExecuted
      };

      var ini = this.GetIniFromCalArchiveFile();

      // The match is a case-insensitive substring match. Sections keep file order, so the i-th
      // matching section is reported as tool i+1.
      var toolAdjust =
        ini.GetSectionNames()
           .Where(x => x.IndexOf("MotorDifference for Tool", StringComparison.InvariantCultureIgnoreCase) > -1)
           .ToList();

      if (toolAdjust.Any())
      {
        resultCalDataList.Add(instancesAreToolAdjusted);
      }

      for (var i = 0; i < toolAdjust.Count; i++)
      {
        // Sections beyond the tool count are dropped. For example, 20 matching sections with a
        // count of 16 produce entries for tools 1 to 16 only.
        if (i >= toolCount)
        {
          break;
        }

        var sectionName = toolAdjust[i];

        var instances = ini.GetElementsOfSection(sectionName).OfType<IniFileValue>().ToList();

        var data = new CalibrationInformation
        {
          Name = string.Format(Inspection.Properties.Resources.AdjustmentToolName, i + 1),
          Comment = Inspection.Properties.Resources.AdjustmentNotExecuted
        };


        // Values are taken by position, so a non-empty section must hold at least six. An empty
        // section keeps the "not executed" comment.
        if (instances.Any())
        {
          if (instancesAreToolAdjusted.Comment.Equals(
                     Inspection.Properties.Resources.FirstTimeAdjustmentNotExecuted))
          {
            instancesAreToolAdjusted.Comment =
                  Inspection.Properties.Resources.FirstTimeAdjustmentExecuted;
          }

          data.Instance1 = ToDouble(instances[0].Value);
          data.Instance2 = ToDouble(instances[1].Value);
          data.Instance3 = ToDouble(instances[2].Value);
          data.Instance4 = ToDouble(instances[3].Value);
          data.Instance5 = ToDouble(instances[4].Value);
          data.Instance6 = ToDouble(instances[5].Value);

          data.Comment = Inspection.Properties.Resources.AdjustmentExecuted;
        }

        resultCalDataList.Add(data);
      }

      return resultCalDataList;
    }

    private static double ToDouble(string value)
    {
      // Parses with the invariant culture and NumberStyles.Any, so "1.5" reads as 1.5 on any
      // machine locale. Text that cannot be parsed throws a FormatException.
      return double.Parse(value, NumberStyles.Any, NumberFormatInfo.InvariantInfo);
    }

    private IniFile GetIniFromCalArchiveFile()
    {
      IniFile ini;
      // The reader and the archive stream are both disposed before the parsed IniFile is returned.
      using (Stream archiveStream = ExternalFilesUtilities.GetArchiveFile(this.externalFile, this.objectStore).OpenRead())
      {
        using (var streamReader = new IniFileReader(archiveStream))
        {
          ini = IniFile.FromStream(streamReader);
        }
      }
      return ini;
    }
  }
}
