namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An enumeration that represents all bracket types.
    /// </summary>
    public enum BracketType
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// A left round backet.
        /// </summary>
        /// <example>
        /// (
        /// </example>
        RoundLeft = 1,

        /// <summary>
        /// A right round bracket.
        /// </summary>
        /// <example>
        /// )
        /// </example>
        RoundRight = 2,

        /// <summary>
        /// A left curly bracket.
        /// </summary>
        /// <example>
        /// {
        /// </example>
        CurlyLeft = 3,

        /// <summary>
        /// A right curly bracket.
        /// </summary>
        /// <example>
        /// }
        /// </example>
        CurlyRight = 4,

        /// <summary>
        /// A left square bracket.
        /// </summary>
        /// <example>
        /// [
        /// </example>
        SquareLeft = 5,

        /// <summary>
        /// A right square bracket.
        /// </summary>
        /// <example>
        /// ]
        /// </example>
        SquareRight = 6
    }
}
