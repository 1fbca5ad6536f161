using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;
using System;

namespace Landalia.WorkVisual.Scripting.InspectionPlan
{
    /// <summary>
    ///     Parameters for running an inspection plan by script.
    /// </summary>
    public class ScriptingInspectionPlanParameters
    {
        /// <summary>
        ///     Set this flag to create a robot info ZIP file while running the plan.
        /// </summary>
        [PublicAPI]
        public bool CreateRobotInfo { get; set; }

        /// <summary>
        ///     Set this flag to create a robot info ZIP file while running the plan, an actual inspection is therefore not
        ///     executed.
        /// </summary>
        [PublicAPI]
        public bool CreateRobotInfoOnly { get; set; }

        /// <summary>
        ///     Path of inspection plan (.wpf) on robot controller, which should be executed.
        /// </summary>
        [PublicAPI]
        [UseOnlyFilePathStringLiteral]
        [NotNull]
        public string InspectionPlanFilePath { get; set; }

        /// <summary>
        ///     Set the timeout for the plan execution. Read the <a href="Landalia.WorkVisual.Scripting.Documentation_InspectionPlan_Installation.html#inspectionplanexecutiontimeout">configuration notes</a> for further information.
        /// </summary>
        [PublicAPI]
        [UseOnlyIntegerLiteral]
        public int MaxExecutionDuration
        {
            // Returns the stored value, which is 30 unless a caller has set a positive value.
            get => maxExecutionDuration;
            // Rejects zero and negative values here, so an invalid timeout never reaches the
            // runner. Any positive integer is accepted as given, for example 1 or 120. A rejected
            // assignment throws before writing, so the previous value stays in place.
            set => maxExecutionDuration = value < 1 ? throw new ArgumentOutOfRangeException(nameof(MaxExecutionDuration), "The value must be greater than 0.") : value;
        }

        /// <summary>
        ///     Path of the inspection project on robot controller, which contains the inspection plan.
        /// </summary>
        [PublicAPI]
        [UseOnlyFilePathStringLiteral]
        [NotNull]
        public string ProjectFolderPath { get; set; }

        /// <summary>
        ///     Set to <c>true</c>, if the inspection plan should be searched also with a regular expression.
        /// </summary>
        [PublicAPI]
        [UseOnlyBoolLiteral]
        public bool RegularExpressionMode { get; set; }

        /// <summary>
        ///     Path of the inspection report, which will be saved after executing the inspection plan.
        /// </summary>
        [PublicAPI]
        [CanBeNull]
        [UseOnlyFilePathStringLiteral(AllowEmptyString = true)]
        public string ReportFolderPath { get; set; }

        /// <summary>
        ///     Set to <c>UseRobotStartPosition</c> if the inspection plan execution or simulation should start at
        ///     the robot start position, which was also used for measuring the workpart.
        ///     Set to <c>FindFirstInspectionResolutionPosition</c> if the inspection plan execution or simulation
        ///     should search and start at the first inspection resolution position.
        /// </summary>
        [PublicAPI]
        [NotNull]
        [UseOnlyEnumFieldOf(typeof(SearchModeInformation))]
        public SearchModeInformation SearchMode { get; set; }

        /// <summary>
        ///     The string of inspection plan to find, which needs to be exactly the path or part of the name, or could contain
        ///     special characters if the regular expression mode is activated.
        /// </summary>
        [PublicAPI]
        [CanBeNull]
        public string SearchParameter { get; set; }

        /// <summary>
        /// Default timeout of 30 when a script never sets MaxExecutionDuration. It is assigned
        /// directly rather than through the setter, so the range check does not run for this value,
        /// and it must stay at least 1 to keep the setter's rule.
        /// </summary>
        private int maxExecutionDuration = 30;
    }
}
