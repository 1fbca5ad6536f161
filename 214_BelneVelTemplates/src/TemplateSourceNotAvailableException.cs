/*
 * Marks a template source that cannot be read. CustomTemplateProvider and CustomTemplateFile wrap
 * IOExceptions in it, and TemplateManager catches it to skip a single provider.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.Templates
{
    [Serializable]
    public class TemplateSourceNotAvailableException : Exception
    {
        #region Constructors and Destructors

        public TemplateSourceNotAvailableException()
        {
        }

        public TemplateSourceNotAvailableException(string message) : base(message)
        {
        }

        public TemplateSourceNotAvailableException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that lets a [Serializable] exception be rebuilt from
        /// SerializationInfo.
        /// </summary>
        protected TemplateSourceNotAvailableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
