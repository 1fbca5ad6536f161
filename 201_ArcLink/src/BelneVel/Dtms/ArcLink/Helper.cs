using System.Collections.Generic;
using BelneVel.Dtms.ArcLink.Resources;
using BelneVel.Dtms.Base.ErrorHandling;
using BelneVel.Dtms.Common.ErrorHandling;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.Dtms.ArcLink
{
    /// <summary>
    /// Helper class.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// Create an DTM UI error message.
        /// </summary>
        /// <param name="messageKey">ID of error message.</param>
        /// <param name="arguments">Optional arguments of error message.</param>
        /// <returns>Message information.</returns>
        /// <remarks>Only to be used in public DTM UI methods - <br/>
        /// all other communication must use fieldbus exception frames instead.</remarks>
        internal static DtmLocalizableException CreateLocalizableException(
            string messageKey, params string[] arguments)
        {
            // A null arguments array becomes an empty list, so later formatting never sees null.
            var messageInfo = new DtmMessageInfo
            {
                MessageResource = typeof(ArcLinkResources).Name,
                MessageKey = messageKey,
                MessageArguments = arguments != null
                    ? new List<string>(arguments)
                    : new List<string>()
            };

            // The exception is returned, not thrown; the caller decides where to throw it.
            var message = new DtmLocalizableException(messageInfo);
            return message;
        }
    }
}
