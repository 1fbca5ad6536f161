namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Parses a file into a data structure
    /// </summary>
    public interface IParser
    {
        /// <summary>
        ///     Parses a file to its corresponding data structure
        /// </summary>
        /// <typeparam name="T">Type of the data structure expected by the user</typeparam>
        /// <param name="fileName">The filename to parse</param>
        /// <returns>The parsed file</returns>
        T Parse<T>(string fileName) where T : class;
    }
}
