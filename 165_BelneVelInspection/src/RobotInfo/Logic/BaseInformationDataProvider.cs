/*
 * Lists the robot configuration's bases that are actually in use. For each base index it reads the
 * base's data and name from the config data provider and asks the usage provider whether that
 * index is used under the BASE_NAME key. Each used base is logged and yielded as a
 * BaseInformation.
 */
using System.Collections.Generic;

using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;

namespace BelneVel.Inspection.RobotInfo.Logic
{
  public class BaseInformationDataProvider : IDataProvider<IEnumerable<BaseInformation>>
  {
    private readonly IConfigDatDataProvider configDatDataProvider;
    private readonly InspectionCore.VersionIndependent.Contracts.Operation.IInspectionLogger logger;
    private readonly IToolBaseUsageProvider toolBaseUsageProvider;

    public BaseInformationDataProvider(IConfigDatDataProvider configDatDataProvider,
                                       InspectionCore.VersionIndependent.Contracts.Operation.IInspectionLogger logger,
                                       IToolBaseUsageProvider toolBaseUsageProvider)
    {
      this.configDatDataProvider = configDatDataProvider;
      this.logger = logger;
      this.toolBaseUsageProvider = toolBaseUsageProvider;
    }

    /// <summary>
    /// This is an iterator, so nothing is read until the sequence is enumerated, and each
    /// enumeration queries the providers again.
    /// </summary>
    public IEnumerable<BaseInformation> GetData()
    {
      // If the model was not initialized from a file, the sequence is empty.
      if (!this.configDatDataProvider.ConfigDatModel.InitializedFromFile)
      {
        yield break;
      }

      var baseCount = this.configDatDataProvider.GetBasesSize();
      // Indices run from 1 through baseCount inclusive. A count of 32 queries bases 1 to 32, and a
      // count of zero or less yields nothing.
      for (var baseIndex = 1; baseIndex <= baseCount; ++baseIndex)
      {
        var baseData = this.configDatDataProvider.GetBaseData(baseIndex);
        var name = this.configDatDataProvider.GetBaseName(baseIndex);
        // Bases with no usage are skipped without a log entry.
        if (!this.toolBaseUsageProvider.HasToolBaseAnyUsage(baseIndex, "BASE_NAME"))
        {
          continue;
        }

        {
          var logMessage = string.Format(Inspection.Properties.Resources.BaseInformationUsedBaseMessage,
                                         baseIndex, name, baseData);
          this.logger.WriteInfo(logMessage);
        }

        yield return new BaseInformation
        {
          BaseData = baseData,
          Id = baseIndex,
          Name = name
        };
      }
    }
  }
}
