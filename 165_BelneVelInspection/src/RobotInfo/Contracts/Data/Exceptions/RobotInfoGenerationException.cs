using System;
using BelneVel.Inspection.Properties;

namespace BelneVel.Inspection.RobotInfo.Contracts.Data.Exceptions
{
    /// <summary>
    /// Exception class to signal any errors happening while generating robotinfo content.
    /// </summary>
    public class RobotInfoGenerationException: Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotInfoGenerationException" /> class.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public RobotInfoGenerationException(Exception exception): base(Resources.CommissioningLogGenerationExceptionMessage, exception)
        {
        }

        #endregion Constructors
    }
}
