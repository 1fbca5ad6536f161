using System;

using JetBrains.Annotations;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Message class with window title and message text as resource keys, accompagnied with parameters for the message text, and the type of plausibility result.
    /// </summary>
    public class PlausibilityErrorInfo : ILocalizedMessage
    {
        /// <summary>
        /// Constructor for plausibility error info container class for the resource key and arguments.
        /// </summary>
        /// <param name="messageResourceKey">Message resource key for the error in plausibility check.</param>
        /// <param name="messageParams">Params for message resource key.</param>
        public PlausibilityErrorInfo(string messageResourceKey, [NotNull] params string[] messageParams)
        {
            // With params, a call with no extra arguments gives an empty array. Null occurs only
            // when null is passed explicitly, and it is checked first.
            if (messageParams == null)
            {
                throw new ArgumentNullException(nameof(messageParams));
            }

            if (messageResourceKey == null)
            {
                throw new ArgumentNullException(nameof(messageResourceKey));
            }

            // The key must be non-empty; message parameters may be empty strings.
            if (messageResourceKey.Length == 0)
            {
                throw new ArgumentException(nameof(messageResourceKey));
            }

            this.MessageResourceKey = messageResourceKey;
            // The array is stored as given, not copied.
            this.MessageParams = messageParams;
        }

        /// <inheritdoc />
        public string[] MessageParams { get; }

        /// <inheritdoc />
        public string MessageResourceKey { get; }
    }
}
