/*
 * Carries a resource name, a key into that resource and format arguments, so a message can be
 * looked up and formatted later.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System;

    public class ErrorMessage
    {
        public ErrorMessage(string messageResource, string resourceKey, params object[] parameters)
        {
            // Empty strings are rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(messageResource))
            {
                throw new ArgumentNullException("messageResource");
            }

            if (string.IsNullOrEmpty(resourceKey))
            {
                throw new ArgumentNullException("resourceKey");
            }

            MessageResource = messageResource;
            ResourceKey = resourceKey;
            // Holds an empty array when the caller passes no arguments, and is null only if null
            // is passed explicitly.
            Parameters = parameters;
        }

        public string MessageResource { get; private set; }
        public string ResourceKey { get; private set; }
        public object[] Parameters { get; private set; }
    }
}
