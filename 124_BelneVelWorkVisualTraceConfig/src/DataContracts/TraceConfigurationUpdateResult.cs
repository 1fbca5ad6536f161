using System.Collections.Generic;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    /// <summary>
    /// Contains data for the result of updating a trace configuration.
    /// </summary>
    public class TraceConfigurationUpdateResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TraceConfigurationUpdateResult"/> class.
        /// </summary>
        public TraceConfigurationUpdateResult()
        {
            // The message list is created once and has a private setter, so keys are added in
            // place.
            this.Messages = new List<UpdateResultMessageKey>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has errors.
        /// </summary>
        public bool HasErrors { get; set; }
        
        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <value>
        /// The messages.
        /// </value>
        public List<UpdateResultMessageKey> Messages { get; private set; }
        
        /// <summary>
        /// The updated configuration container produced by the update.
        /// </summary>
        public ConfigurationContainer TraceConfigurationAdapter { get; set; }
    }
}
