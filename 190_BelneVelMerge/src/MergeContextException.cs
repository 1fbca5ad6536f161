using System;

namespace BelneVel.Merge
{
    /// <summary>
    ///     An exception implementation that specifies if the message is localized.
    /// </summary>
    /// 
    /// <remarks>
    ///     If <see cref="ILocalizedException.IsLocalized" /> returns <see langword="true" />, the message can be shown directly to end-user
    /// </remarks>
    public class MergeContextException : Exception, ILocalizedException
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="MergeContextException" /> class.
        /// </summary>
        /// <param name="localizedMessage">The localize message.</param>
        public MergeContextException(string localizedMessage)
            : base(localizedMessage)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MergeContextException" /> class.
        /// </summary>
        /// <param name="localizedMessage">The localize message.</param>
        /// <param name="innerException">The inner exception.</param>
        public MergeContextException(string localizedMessage, Exception innerException)
            : base(localizedMessage, innerException)
        {
        }
    }
}
