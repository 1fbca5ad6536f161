/*
 * Builds the list of additional load data entries from the config data provider, skipping any
 * whose data is empty and writing an info message for each entry it returns. GetData is an
 * iterator, so nothing is queried or logged until the caller enumerates it.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;

namespace BelneVel.Inspection.RobotInfo.Logic
{
    using BelneVel.Inspection.Properties;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;


    /// <summary>
    /// Version Independent implementation for the additional load data provider.
    /// </summary>
    public class LoadDataInformationDataProvider : IDataProvider<IEnumerable<AdditionalLoadDataInformation>>
    {
        private readonly IInspectionLogger logger;
        private readonly IConfigDatDataProvider configDatDataProvider;
        public LoadDataInformationDataProvider(IConfigDatDataProvider configDatDataProvider, IInspectionLogger logger)
        {
            this.configDatDataProvider = configDatDataProvider;
            this.logger = logger;
        }
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>A list of additional load data information.</returns>
        public IEnumerable<AdditionalLoadDataInformation> GetData()
        {
            // The instance list is read once per enumeration before the loop starts, so each
            // instance's data is then fetched separately.
            var additionalLoadDataInstances = this.configDatDataProvider.GetAdditionalLoadDataInstances().ToList();
            foreach (var loadDataInstance in additionalLoadDataInstances)
            {
                var additionalLoadData = this.configDatDataProvider.GetAdditionalLoadData(loadDataInstance);
                // Empty entries are dropped without any log line.
                if (additionalLoadData.IsEmpty)
                {
                    continue;
                }
                // The info message is written just before each entry is yielded, so each returned
                // entry produces one log line, written when the caller reaches it.
                var message = string.Format(Resources.AdditionalLoadDataUsedMessage, additionalLoadData.Name, additionalLoadData.Instance, additionalLoadData.LoadData);
                this.logger.WriteInfo(message);
                yield return additionalLoadData;
            }
        }
    }
}
