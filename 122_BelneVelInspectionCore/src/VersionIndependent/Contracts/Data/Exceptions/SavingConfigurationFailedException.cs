/*
 * Exception for a failed configuration save. It takes either a caller message or a fixed default,
 * and wraps the cause in both cases.
 */
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions
{
    public class SavingConfigurationFailedException : Exception
    {
        public SavingConfigurationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public SavingConfigurationFailedException(Exception innerException)
            : base("Saving configuration failed", innerException)
        {
        }
    }
}
