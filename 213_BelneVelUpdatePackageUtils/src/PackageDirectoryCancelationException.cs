/*
 * Internal exception that carries a Skipp or Break decision about a provider error from GetPackage
 * up to the directory walk, which catches it and stops the affected item or directory.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.Update.PackageUtils
{
    [Serializable]
    class PackageDirectoryCancelationException : Exception
    {
        /// <summary>
        /// Set within the assembly by the code that throws it.
        /// </summary>
        public ContinuationMode ContinuationMode { get; internal set; }

        public PackageDirectoryCancelationException()
        {
        }

        public PackageDirectoryCancelationException(string message)
            : base(message)
        {
        }

        public PackageDirectoryCancelationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected PackageDirectoryCancelationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
