using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;

namespace BelneVel.Inspection.RobotInfo.Logic
{
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>
    /// Version Independent implementation for the option data provider.
    /// </summary>
    public class OptionInformationDataProvider : IDataProvider<IEnumerable<OptionInformation>>
    {
        private readonly IDeviceController deviceController;
        private readonly IInspectionLogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionInformationDataProvider" /> class.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="logger">The inspection logger.</param>
        public OptionInformationDataProvider(IDeviceController deviceController, IInspectionLogger logger)
        {
            this.logger = logger;
            this.deviceController = deviceController;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>A list of the installed options.</returns>
        public IEnumerable<OptionInformation> GetData()
        {
            // The projection is deferred, so options are read from the controller when the result
            // is enumerated, not when this method is called.
            return this.deviceController.Options.Select(
                option => new OptionInformation
                              {
                                  Name = option.Identifier,
                                  Version = option.MinVersion.NormalizeVersion().ToString(4)
                              });
        }
    }
}
