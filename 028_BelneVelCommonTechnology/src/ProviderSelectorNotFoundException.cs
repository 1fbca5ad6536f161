namespace BelneVel.Common.Technology
{
    /// <summary>
    /// Occurs if a selector is not found.
    /// </summary>
    public class ProviderSelectorNotFoundException : InlineFormException
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProviderSelectorNotFoundException"/> class.
        /// </summary>
        /// <param name="providerSelectorName">Name of the provider selector.</param>
        public ProviderSelectorNotFoundException(string providerSelectorName)
            : base("A inline form provider selector with name " + providerSelectorName + " could not be found.")
        {
            // The name is kept as a property so handlers need not parse it out of the message
            // text.
            this.ProviderSelectorName = providerSelectorName;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the provider selector.
        /// </summary>
        public string ProviderSelectorName { get; private set; }

        #endregion
    }
}
