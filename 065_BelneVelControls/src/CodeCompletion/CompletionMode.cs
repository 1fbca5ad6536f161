namespace BelneVel.Controls.CodeCompletion
{
    /// <summary>
    /// Determins how the code completion replaces words.
    /// </summary>
    public enum CompletionMode
    {
        /// <summary>
        /// The whole content of the textbox is replaced by the chosen code completion.
        /// </summary>
        CompletesText,

        /// <summary>
        /// Only the word right before the start of the completion (see WordStartPosition)
        /// is replaced by the chosen code completion, so if the user typed “RESUME” before the cursor position,
        /// it is replaced by the chosen code completion text.
        /// </summary>
        CompletesLastWord,

        /// <summary>
        /// The other name of <see cref="CompletesText"/>: the chosen completion replaces the whole content.
        /// </summary>
        Exhaustive = CompletesText
    }
}
