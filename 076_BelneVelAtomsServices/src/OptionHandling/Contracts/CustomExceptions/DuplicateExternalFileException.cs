/*
 * Exception for a duplicate external file, keeping the message and the causing exception given to
 * it.
 */
using System;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.CustomExceptions
{
    public class DuplicateExternalFileException : Exception
    {
        public DuplicateExternalFileException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
