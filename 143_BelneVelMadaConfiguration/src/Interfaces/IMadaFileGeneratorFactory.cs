namespace BelneVel.MadaConfiguration.Interfaces
{
    using FileGenerators;

    /// <summary>
    /// Defines the file generator factory
    /// </summary>
    public interface IMadaFileGeneratorFactory
    {
        /// <summary>
        /// Gets the MADA file generator.
        /// </summary>
        /// <typeparam name="T">The type of the MADA file generator</typeparam>
        /// <returns>Returns the MADA file generator</returns>
        T GetMadaFileGenerator<T>() where T : MadaFileGenerator;
    }
}
