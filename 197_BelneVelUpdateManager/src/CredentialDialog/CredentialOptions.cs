using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.CredentialDialog
{
    /// <summary>
    /// Parameter to configure the credentials.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CredentialOptions
    {
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            // Defaults to an empty string rather than null, so comparisons and length checks on a
            // fresh instance need no null guard.
            get;
            set;
        } = "";

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName
        {
            // Also starts empty; the credential view model may later set it to null when the
            // preselected user is not among the proposals.
            get;
            set;
        } = "";
    }
}
