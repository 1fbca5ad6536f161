using System;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// Represents the defaults for a specific message issued by an analyser.
    /// </summary>
    /// <seealso cref="IAnalyserSetting" />
    public class AnalyserSetting : IAnalyserSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyserSetting"/> class.
        /// </summary>
        /// <param name="analyser">The analyser identifier.</param>
        /// <param name="messageId">The message identifier.</param>
        /// <exception cref="ArgumentNullException"><code>analyser</code> or <code>messageId</code> is <code>null</code>.</exception>
        public AnalyserSetting(string analyser, string messageId)
        {
            // Both identifiers must be non-null at construction, although the setters accept null
            // afterwards.
            this.Analyser = analyser ?? throw new ArgumentNullException(nameof(analyser));
            this.MessageId = messageId ?? throw new ArgumentNullException(nameof(messageId));
        }

        /// <summary>
        /// Gets the name of the analyser.
        /// </summary>
        /// <value>The analyser identifier.</value>
        public string Analyser { get; set; }
        
        /// <summary>
        /// Gets the message description.
        /// </summary>
        /// <value>The  description.</value>
        public string MessageDescription { get; set; }

        /// <summary>
        /// Gets the message identifier.
        /// </summary>
        /// <value>The message identifier.</value>
        public string MessageId { get; set; }

        /// <summary>
        /// Gets the display name of the message.
        /// </summary>
        /// <value>The name.</value>
        public string MessageName { get; set; }

        /// <summary>
        /// Gets the result type.
        /// </summary>
        /// <value>The result type.</value>
        public AnalyserResultType ResultType { get; set; }
    }
}
