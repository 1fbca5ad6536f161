namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Keyword and naming rules for identifiers. An identifier that is not a keyword may still be
    /// reserved in some contexts, so modules, variables and functions each have their own check.
    /// </summary>
    public interface IKeywordTable
    {
        /// <summary>
        /// Determines if the specified identifier is considered as a keyword.
        /// </summary>
        /// <remarks>
        /// HINT: keywords are considered as keyword in any case. Any other identifier
        /// could be a keyword in some context.
        /// </remarks>
        /// <param name="identifier">
        /// The identifier that should be checked for keyword character.
        /// </param>
        /// <returns>
        /// Returns true if the specified identifier is a keyword, otherwise false.
        /// </returns>
        bool IsKeyword(string identifier);

        /// <summary>
        /// Determines if the submitted identifier is a valid module identifier.
        /// </summary>
        /// <param name="identifier">
        /// The identifier that must complain with the LANDALIA rules.
        /// </param>
        /// <returns>
        /// Returns true if the specified identifier are valid, otherwise false.
        /// </returns>
        bool AllowedAsModule(string identifier);

        /// <summary>
        /// Determines if the submitted identifier is a valid variable.
        /// </summary>
        /// <param name="identifier">
        /// The identifier that must complain with the LANDALIA rules.
        /// </param>
        /// <returns>
        /// Returns true if the specified identifier are valid, otherwise false.
        /// </returns>
        bool AllowedAsVariable(string identifier);

        /// <summary>
        /// Determines if the submitted identifier is a valid function.
        /// </summary>
        /// <param name="identifier">
        /// The identifier that must complain with the LANDALIA rules.
        /// </param>
        /// <returns>
        /// Returns true if the specified identifier are valid, otherwise false.
        /// </returns>
        bool AllowedAsFunction(string identifier);
    }
}
