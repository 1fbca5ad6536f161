/*
 * Describes one global protocol entry by message key, message parameters and timestamp, with a
 * read-only formatted timestamp.
 */
using System;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// Represents an Entry in the global protocol
    /// </summary>
    public interface IProtocolEntry
    {
        string MessageKey
        {
            get;
            set;
        }

        string[] MessageParams
        {
            get;
            set;
        }

        DateTime Timestamp
        {
            get;
            set;
        }

        string TimestampFormatted
        {
            get;
        }

        /// <summary>
        /// Updates the entry's culture-dependent message without changing its key, parameters or
        /// timestamp.
        /// </summary>
        void UpdateCultureDependentMessage();
    }
}
