using System;
using BelneVel.Inspection.Properties;

namespace BelneVel.Inspection.RobotInfo.Contracts.Data.Exceptions
{
    /// <summary>
    /// Exception class to signal any errors happening while serializing robotinfo content.
    /// </summary>
    public class XmlSerializationException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSerializationException" /> class.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public XmlSerializationException(Exception exception) : base(Resources.XmlSerializationExceptionMessage, exception)
        {
        }

        #endregion Constructors
    }
}
