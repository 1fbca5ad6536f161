namespace BelneVel.Editors.Common.Contracts
{
    using Refactoring;

    /// <summary>
    /// Pairs a refactoring change with the text that says why it was refused.
    /// </summary>
    public class ChangeDenyReason
    {
        public ChangeDenyReason(ChangeBase change, string reason)
        {
            Change = change;
            Reason = reason;
        }

        /// <summary>
        /// Gets or sets the change.
        /// </summary>
        /// <value>The change.</value>
        public ChangeBase Change { get; set; }

        /// <summary>
        /// Gets or sets the reason.
        /// </summary>
        /// <value>
        /// The reason.
        /// </value>
        public string Reason { get; set; }
    }
}
