namespace BelneVel.Krl
{
    /// <summary>
    ///     Represents an empty line in the declaration part. May contain a comment. (e.g: <code> ; Comment </code>)
    /// </summary>
    public class DeclarationEmptyLine : Declaration
    {
        /// <summary>
        ///     Returns the KRL representation of this <see cref="KrlElement" />.
        ///     Furthermore the <paramref name="indentationCounter" /> is incremented.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="indentationCounter">
        ///     A reference to the <see cref="IndentationCounter" />. This is required to ensure a proper
        ///     indentation in parallel blocks.
        /// </param>
        /// <returns></returns>
        public override string ToKrl(System.Version version, Serialization.IndentationCounter indentationCounter)
        {
            if (Comment != null)
            {
                // The stored comment is written after ';' with no space added, so it needs its own
                // leading space to read "; text".
                return string.Format(";{0}", Comment);
            }
            // With no comment, an empty string is returned so the caller still produces a blank
            // line.
            return string.Empty;
        }
    }
}
