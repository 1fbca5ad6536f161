using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    /// <summary>
    ///     Containts results of an executed inspection step.
    /// </summary>
    public class InspectionStepRunResult
    {
        /// <summary>
        /// Starts with an empty message list so that XmlSerializer and callers can append to it.
        /// </summary>
        public InspectionStepRunResult()
        {
            LocalizedMessages = new List<string>();
        }

        public InspectionStepRunResult([NotNull]InspectionStep inspectionStep, string inspectionFunctionName)
            : this()
        {
            if (inspectionStep == null)
            {
                throw new ArgumentNullException("inspectionStep");
            }

            InspectionStep = inspectionStep;
            InspectionFunctionName = inspectionFunctionName;
        }

        /// <summary>
        /// The live step object is left out of XML; only its summary fields are written.
        /// </summary>
        [XmlIgnore]
        public InspectionStep InspectionStep
        {
            get;
            set;
        }

        public string InspectionFunctionName
        {
            get;
            set;
        }

        public List<string> LocalizedMessages
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="InspectionStepRunResult">InspectionStepRunResult</see> has succeeded, i.e. the condition is true.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this <see cref="InspectionStepRunResult">InspectionStepRunResult</see> has succeeded; otherwise, <c>false</c>.
        /// </value>
        public bool Succeeded
        {
            get;set;
        }

        /// <summary>
        ///     A contextual version information field to indicate the inspection function assembly used to execute the inspection step.
        /// </summary>
        public int VersionDependentInspectionFunctionAssemblyHashCode
        {
            get;
            set;
        }

        /// <summary>
        ///     A field which is set if the inspection step failed because of a known exception.
        /// </summary>
        public string AdditionalInformation
        {
            get;
            set;
        }
    }
}
