namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Provides mappings to a generator
    /// </summary>
    public interface IParserProvider
    {
        /// <summary>
        ///     To access another parser
        /// </summary>
        /// <param name="name">The name of the parser which to access</param>
        /// <returns>The Parser</returns>
        IParser GetParser(string name);
    }
}
