/*
 * Wraps the cause of a failed HTML report generation under a fixed message.
 */
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions
{
    public class ReportGenerationException : Exception
    {
        public ReportGenerationException(Exception exception)
            : base("Html report generation failed", exception)
        {
        }
    }
}
