namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Empty is the default struct, with all strings null and a count of zero, so it is never
    /// valid.
    /// </summary>
    public struct TechnologyInfo
    {
        /// <summary>
        /// An empty version of this type.
        /// </summary>
        public static TechnologyInfo Empty { get; }

        /// <summary>
        /// Gets or sets the name of the expert command.
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// Gets or sets the name of the inline form tied to the technology.
        /// </summary>
        public string InlineFormName { get; set; }

        /// <summary>
        /// Gets or sets the expert command provider.
        /// </summary>
        public string Provider { get; set; }

        /// <summary>
        /// Gets or sets the count of statements processed by the inline form / technology.
        /// </summary>
        public int StatementCount { get; set; }

        /// <summary>
        /// Gets or sets the name of the technology.
        /// </summary>
        public string TechnologyName { get; set; }

        /// <summary>
        /// Gets or sets the name of the expert command variant.
        /// </summary>
        public string Variant { get; set; }

        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        /// <returns><c>true</c> if this instance is empty; otherwise <c>false</c>.</returns>
        public bool IsEmpty()
        {
            return !IsValid();
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
        public bool IsValid()
        {
            // At least one statement is required; beyond that, either an identifier pair or a
            // provider alone makes the info valid.
            if (StatementCount <= 0)
            {
                return false;
            }

            return ContainsIdentifierInfo() || ContainsProviderInfo();
        }

        /// <summary>
        /// Tries to get the identifier info.
        /// </summary>
        /// <param name="technologyName">Name of the technology.</param>
        /// <param name="inlineFormName">Name of the inline form.</param>
        /// <returns><c>true</c> if the info could be extracted; otherwise, <c>false</c>.</returns>
        public bool TryGetIdentifierInfo(out string technologyName, out string inlineFormName)
        {
            technologyName = TechnologyName;
            inlineFormName = InlineFormName;

            return ContainsIdentifierInfo();
        }

        /// <summary>
        /// Tries to get the provider info.
        /// </summary>
        /// <param name="provider">The expert command provider.</param>
        /// <param name="command">The expert command name.</param>
        /// <param name="variant">The expert command variant.</param>
        /// <returns>Returns true if the info could be extracted else false.</returns>
        public bool TryGetProviderInfo(out string provider, out string command, out string variant)
        {
            // The out values are assigned even when the result is false, so callers must check the
            // return value.
            provider = Provider;
            command = Command;
            variant = Variant;

            return ContainsProviderInfo();
        }

        /// <summary>
        /// Tries to get the provider info.
        /// This function should be used by technologies with no variants.
        /// </summary>
        /// <param name="provider">The expert command provider.</param>
        /// <param name="command">The expert command name.</param>
        /// <returns>Returns true if the info could be extracted else false.</returns>
        public bool TryGetProviderInfo(out string provider, out string command)
        {
            return TryGetProviderInfo(out provider, out command, out _);
        }

        /// <summary>
        /// Determines whether this instance contains a valid identifier info.
        /// </summary>
        /// <returns><c>true</c> if this instance contains a valid identifier info; otherwise <c>false</c>.</returns>
        private bool ContainsIdentifierInfo()
        {
            if (string.IsNullOrWhiteSpace(TechnologyName))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(InlineFormName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether this instance contains a valid provider info.
        /// </summary>
        /// <returns><c>true</c> if this instance contains a valid provider info; otherwise <c>false</c>.</returns>
        private bool ContainsProviderInfo()
        {
            // Command and variant are optional; only the provider decides this.
            return !string.IsNullOrWhiteSpace(Provider);
        }
    }
}
