/*
 * Wraps the cause of a failed inspection plan save under a fixed message.
 */
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions
{
    public class SaveInspectionPlanException : Exception
    {
        public SaveInspectionPlanException(Exception exception)
            : base("Saving the inspection plan failed.", exception)
        {
        }
    }
}
