namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    /// <summary>
    /// The interface for providers which can exist as PROVIDER or LOGIC.
    /// </summary>
    public interface ISpsBehaviorBase
    {
        #region Properties

        /// <summary>
        /// Gets a value indicating whether to notfiy the parent on a valuechange.
        /// </summary>
        bool NotfiyParentOnChange { get; }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        ILogicBase Parent { get; set; }

        /// <summary>
        /// Gets the name of the attribute key.
        /// </summary>
        string AttributeKey { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Writes the specified KRL code as an addition to the global boa krl code.
        /// </summary>
        /// <param name="krl">The krl code.</param>
        void WriteKrl(string krl);

        /// <summary>
        /// Determines whether [can open inlineform ] [the specified ilf variant].
        /// </summary>
        /// <param name="ilfVariant">The ilf variant.</param>
        /// <returns>if we can open.</returns>
        bool CanOpenInlineForm(string ilfVariant);

        /// <summary>
        /// Determines whether this instance can close inline form.
        /// </summary>
        /// <param name="ilfVariant">The ilf variant.</param>
        /// <param name="expressionOfInlineForm">The expression of inline form.</param>
        /// <returns>if we can close.</returns>
        bool CanCloseInlineForm(string ilfVariant, ref string expressionOfInlineForm);
        #endregion
    }
}
