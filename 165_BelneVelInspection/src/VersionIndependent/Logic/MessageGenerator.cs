namespace BelneVel.Inspection.VersionIndependent.Logic
{
    using System.Globalization;
    using System.Resources;
    using CoreUtil.ExtensionMethods;
    using Contracts.Data;
    using Contracts.Operation;
    using JetBrains.Annotations;
    using Properties;

    /// <summary>
    /// Creates logger and localized messages from the resource texts.
    /// </summary>
    public class MessageGenerator : IMessageGenerator
    {
        private readonly ResourceManager resourceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageGenerator"/> class.
        /// </summary>
        public MessageGenerator()
        {
            this.resourceManager = new ResourceManager(typeof(Resources));
        }

        /// <summary>
        /// Creates a message with the specified text.
        /// </summary>
        /// <param name="resourceKey">The resource key used to get the text from the resource file.</param>
        /// <param name="parameters">Optional parameters.</param>
        /// <returns>
        /// Returns a logger entry with the specified message.
        /// </returns>
        public LoggerResultMessages CreateMessage(string resourceKey, params string[] parameters)
        {
            // Get message using the resource file; use invariant culture for log message and current UI culture for localized message
            string internMessage = this.resourceManager.GetString(resourceKey, CultureInfo.InvariantCulture);
            // The invariant text goes to the log and the UI culture text is shown to the user;
            // both are formatted with the same parameters.
            string externMessage = this.resourceManager.GetString(resourceKey, CultureInfo.CurrentUICulture);

            // If either culture lacks the key, both messages fall back to the same fixed text
            // naming the key, so no formatting is attempted.
            if (string.IsNullOrEmpty(internMessage) || string.IsNullOrEmpty(externMessage))
            {
                string message = @"Text could not be loaded. Error key " + resourceKey;

                return new LoggerResultMessages
                {
                    LocalizedMessage = message,
                    LoggerMessage = message
                };
            }

            // string.Format throws a FormatException if the resource text refers to more
            // placeholders than parameters were given.
            var logger = new LoggerResultMessages
            {
                LoggerMessage = string.Format(internMessage, parameters),
                LocalizedMessage = string.Format(externMessage, parameters)
            };

            return logger;
        }
    }
}
