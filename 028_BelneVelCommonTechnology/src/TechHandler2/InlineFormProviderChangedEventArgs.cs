namespace BelneVel.Common.Technology.TechHandler2
{
    using System;

    /// <summary>
    /// Inline form provider changed event args.
    /// </summary>
    public class InlineFormProviderChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormProviderChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newProvider">New provider.</param>
        public InlineFormProviderChangedEventArgs(InlineFormProviderBase newProvider)
        {
            // The provider passed here is exposed unchanged; a null argument is stored as is.
            this.NewProvider = newProvider;
        }

        /// <summary>
        /// Gets the new provider.
        /// </summary>
        public InlineFormProviderBase NewProvider { get; }
    }
}
