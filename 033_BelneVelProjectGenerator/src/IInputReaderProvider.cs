namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Provides mappings to a generator
    /// </summary>
    public interface IInputReaderProvider
    {
        /// <summary>
        ///     To access another reader
        /// </summary>
        /// <param name="name">The name of the InputReader which to access</param>
        /// <returns>The current Inputandler</returns>
        IInputReader GetReader(string name);
    }
}
