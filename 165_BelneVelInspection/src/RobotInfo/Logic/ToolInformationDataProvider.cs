using System.Collections.Generic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

namespace BelneVel.Inspection.RobotInfo.Logic
{
    /// <summary>
    /// Data provider for tool information.
    /// </summary>
    public class ToolInformationDataProvider : IDataProvider<IEnumerable<ToolInformation>>
    {
        #region Fields
        private readonly IConfigDatDataProvider configDatDataProvider;
        private readonly IInspectionLogger logger;
        private readonly IToolBaseUsageProvider toolBaseUsageProvider;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolInformationDataProvider" /> class.
        /// </summary>
        /// <param name="configDatDataProvider">The configuration provider.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="toolBaseUsageProvider">The tool base usage provider.</param>
        public ToolInformationDataProvider(IConfigDatDataProvider configDatDataProvider, IInspectionLogger logger, IToolBaseUsageProvider toolBaseUsageProvider)
        {
            this.configDatDataProvider = configDatDataProvider;
            this.logger = logger;
            this.toolBaseUsageProvider = toolBaseUsageProvider;
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Gets the tool information data.
        /// </summary>
        /// <returns>Consolidated <see cref="ToolInformation" />.</returns>
        public IEnumerable<ToolInformation> GetData()
        {
            // Check whether config file has been loaded correctly
            if (!configDatDataProvider.ConfigDatModel.InitializedFromFile)
            {
                yield break;
            }

            // Calculate the actual tool count and fetch tool related data
            int toolCount = configDatDataProvider.GetToolsSize();
            // Tool indices are 1-based and the upper bound is inclusive.
            for (int toolIndex = 1; toolIndex <= toolCount; toolIndex++)
            {
                // Fetch tool related data
                var toolData = configDatDataProvider.GetToolData(toolIndex);
                var loadData = configDatDataProvider.GetToolLoadData(toolIndex);
                var toolName = configDatDataProvider.GetToolName(toolIndex);

                // Whether the tool has any active usage.
                bool hasToolUsage = toolBaseUsageProvider.HasToolBaseAnyUsage(toolIndex, "TOOL_NAME");
                if (hasToolUsage)
                {
                    // Log info if the given tool has any usage
                    var toolDataString = toolData.ToString();
                    var loadDataString = loadData.ToString();
                    // This replaces the ToString result from the line above with localized labels;
                    // the triple braces produce literal braces around the point and inertia
                    // values.
                    loadDataString = $"{Resources.Mass}: {loadData.Mass} {Resources.CenterOfMass}: {{{loadData.MassCenterPoint}}} {Resources.Inertia}: {{{loadData.Inertia}}}";
                    var message = string.Format(Resources.ToolInformationUsedToolMessage, toolIndex, toolName, toolDataString, loadDataString);
                    logger.WriteInfo(message);

                    // Return the consolidated data as part of enumeration
                    yield return new ToolInformation {ToolData = toolData, LoadData = loadData, Id = toolIndex, Name = toolName};
                }
            }
        }
        #endregion Methods
    }
}
