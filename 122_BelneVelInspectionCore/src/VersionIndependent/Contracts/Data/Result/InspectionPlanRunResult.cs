using System.Collections.Generic;
using System.Xml.Serialization;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    /// <summary>
    ///     Contains results of inspection plan execution.
    /// </summary>
    public class InspectionPlanRunResult
    {
        public InspectionPlanRunResult()
        {
            StepResults = new List<InspectionStepRunResult>();
        }

        /// <summary>
        /// Snapshot of the plan that produced this result.
        /// </summary>
        [XmlElement(ElementName = "InspectionPlanConfiguration")]
        public RunResultInspectionPlanConfiguration InspectionPlanConfiguration
        {
            get;
            set;
        }

        public bool NoInternalPlan
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the name of the project.
        /// </summary>
        /// <value>
        ///     The name of the project.
        /// </value>
        public string ProjectName
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as text, so the format is whatever the writer chose.
        /// </summary>
        public string ProjectCreatedOn
        {
            get;
            set;
        }

        public string InspectionExecutedOn
        {
            get;
            set;
        }

        public Cell Cell
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the result.
        /// </summary>
        /// <value>
        ///     The result.
        /// </value>
        public InspectionResult Result
        {
            get;set;
        }

        /// <summary>
        ///     Gets or sets the step results.
        /// </summary>
        /// <value>
        ///     The step results.
        /// </value>
        public List<InspectionStepRunResult> StepResults
        {
            get;
            set;
        }
    }
}
