namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    using System;
    using System.Text;
    using Syritia.Components;

    /// <summary>
    /// Multiprog exception which indicates a failed compilation action.
    /// </summary>
    public class MpCompilationFailedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MpCompilationFailedException"/> class.  
        /// Initializes a new instance of the default constructor.
        /// </summary>
        public MpCompilationFailedException()             
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MpCompilationFailedException"/> class.  
        /// Initializes a new instance with a given message.
        /// </summary>
        /// <param name="message">The message. a string.</param>
        public MpCompilationFailedException(string message) 
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MpCompilationFailedException"/> class.  
        /// Initializes a new instance with a given message and an exception defining the cause.
        /// </summary>
        /// <param name="message">The message. a string.</param>
        /// <param name="innerException">The inner exception.</param>
        public MpCompilationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Creates a new, localized MpCompilationFailedException.
        /// </summary>
        /// <param name="resourceService">The resource service.</param>
        /// <returns>Instance of MpCompilationFailedException.</returns>
        public static MpCompilationFailedException Create(ICommonResourceService2 resourceService)
        {
            // The message is looked up by resource key, so it is in the user's language.
            return new MpCompilationFailedException(resourceService.GetString("Multiprog.CompilationFailed"));
        }
    }
}
