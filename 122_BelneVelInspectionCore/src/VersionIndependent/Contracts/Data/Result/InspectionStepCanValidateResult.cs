/*
 * Reports, for one inspection step, whether its validation can run, along with localized messages
 * and the hash code of the version-dependent function assembly involved.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class InspectionStepCanValidateResult
    {
        public InspectionStepCanValidateResult([NotNull]InspectionStep inspectionStep)
        {
            if (inspectionStep == null)
            {
                throw new ArgumentNullException("inspectionStep");
            }

            // Only the step is checked and set here. CanExecuteValidation starts false and
            // LocalizedMessages stays null until assigned.
            InspectionStep = inspectionStep;
        }

        public InspectionStep InspectionStep
        {
            get;
            set;
        }

        public bool CanExecuteValidation
        {
            get;
            set;
        }

        public List<string> LocalizedMessages
        {
            get;
            set;
        }

        public int VersionDependentInspectionFunctionAssemblyHashCode
        {
            get;
            set;
        }
    }
}
