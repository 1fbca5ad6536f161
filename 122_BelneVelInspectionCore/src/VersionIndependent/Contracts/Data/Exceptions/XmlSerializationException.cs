/*
 * Wraps the cause of a failed XML serialization of a report under a fixed message.
 */
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions
{
    public class XmlSerializationException : Exception
    {
        public XmlSerializationException(Exception exception)
            : base("XmlSerialization of report failed", exception)
        {
        }
    }
}
