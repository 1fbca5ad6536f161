namespace BelneVel.KrcFileLib.Code
{
    /// <summary>
    /// Options for generating KRL code.
    /// </summary>
    public class KRLGeneratorOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether to insert blank lines between members.
        /// </summary>
        /// <value>
        /// <c>true</c> if methods are to be separated with blank lines; otherwise, <c>false</c>.
        /// </value>
        public bool BlankLinesBetweenMembers;
        /// <summary>
        /// Gets or sets a value indicating whether the closing of a conditional statement is also used for the <code>IF</code> loop in order to improve readability.
        /// </summary>
        /// <value>
        /// <c>true</c> if the closing of a conditional statement is also used for the If loop; otherwise, <c>false</c>
        /// </value>
        public bool ElseOnClosing = false;
        /// <summary>
        /// Gets or sets a value indicating the string to use for indenting.
        /// </summary>
        /// <value>The string to use for indenting.</value>
        public string IndentString = "   ";
    }
}
