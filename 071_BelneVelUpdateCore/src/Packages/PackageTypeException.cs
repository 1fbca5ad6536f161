/*
 * Exception type that carries only a message and an optional inner exception, through the three
 * usual constructors, with no extra state.
 */
using System;

namespace BelneVel.Update.Core.Packages
{
    public class PackageTypeException : Exception
    {
        public PackageTypeException()
        {
        }

        public PackageTypeException(string message) : base(message)
        {
        }

        public PackageTypeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
