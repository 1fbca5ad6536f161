using System.Collections.Generic;

namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
    /// <summary>
    /// Aggregation class for robot information.
    /// </summary>
    public class RobotInfoData
    {
       /// <summary>
        ///     Gets the header of the .sub file.
        /// </summary>
        /// <value> The header. </value>
        public HeaderInformation Header { get; set; }

        /// <summary>
        ///     Gets a list of main programs.
        /// </summary>
        /// <value> The main programs. </value>
        public List<ProgramInformation> MainPrograms { get; set; }

        /// <summary>
        ///     Gets a list of subprograms.
        /// </summary>
        /// <value> The sub programs. </value>
        public List<ProgramInformation> SubPrograms { get; set; }

        /// <summary>
        ///     Gets a list of interrupt information.
        /// </summary>
        /// <value> The interrupt informations. </value>
        public List<InterruptInformation> InterruptInformations { get; set; }

        /// <summary>
        ///     Gets a list of tool informations.
        /// </summary>
        /// <value> The tools. </value>
        public List<ToolInformation> Tools { get; set; }

        /// <summary>
        ///     Gets a list of base informations.
        /// </summary>
        /// <value> The bases. </value>
        public List<BaseInformation> Bases { get; set; }

        /// <summary>
        ///     Gets a list of additional load data informations.
        /// </summary>
        /// <value> The additional load data information. </value>
        public List<AdditionalLoadDataInformation> AdditionalLoadDataInformation { get; set; }

        /// <summary>
        ///     Gets a list of calibrations.
        /// </summary>
        /// <value> The calibrations. </value>
        public List<CalibrationInformation> Calibrations { get; set; }

        /// <summary>
        ///     Gets a list of installed options.
        /// </summary>
        /// <value> The installed options. </value>
        public List<OptionInformation> InstalledOptions { get; set; }
    }
}
