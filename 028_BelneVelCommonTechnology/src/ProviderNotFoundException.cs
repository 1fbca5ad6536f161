namespace BelneVel.Common.Technology
{
    /// <summary>
    /// Occurs when a provider is not found.
    /// </summary>
    public class ProviderNotFoundException : InlineFormException
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProviderNotFoundException"/> class.
        /// </summary>
        /// <param name="providerName">Name of the provider.</param>
        public ProviderNotFoundException(string providerName)
            : base("An inline form provider with name '" + providerName + "' could not be found.")
        {
            // The name is kept separately so handlers can read it without parsing the message.
            this.ProviderName = providerName;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        public string ProviderName { get; private set; }

        #endregion
    }
}
