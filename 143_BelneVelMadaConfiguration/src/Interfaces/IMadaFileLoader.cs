namespace BelneVel.MadaConfiguration.Interfaces
{
    using Parsing;
    using System.Collections.Generic;

    /// <summary>
    /// Defines the interface to the MADA file loader
    /// </summary>
    public interface IMadaFileLoader
    {
        /// <summary>
        /// Gets the environment context
        /// </summary>
        IEnvironmentContext Context { get; }

        /// <summary>
        /// Adds the file to the loader.
        /// </summary>
        /// <typeparam name="T">The type of the MADA file</typeparam>
        /// <param name="relativePath">The relative path to the file</param>
        /// <returns>Returns the MADA file</returns>
        T AddFile<T>(string relativePath) where T : MadaFile;

        /// <summary>
        /// Adds the file to the loader.
        /// </summary>
        /// <typeparam name="T">The type of the MADA file</typeparam>
        /// <param name="relativePath">The relative path to the file</param>
        /// <param name="required">Defines whether the file is required</param>
        /// <returns>Returns the MADA file</returns>
        T AddFile<T>(string relativePath, bool required) where T : MadaFile;

        /// <summary>
        /// Gets the MADA file.
        /// </summary>
        /// <typeparam name="T">The type of the MADA file</typeparam>
        /// <param name="name">The name of the file without path, without extension</param>
        /// <returns>Returns the MADA file</returns>
        T GetFile<T>(string name) where T : MadaFile;

        /// <summary>
        /// Gets the MADA files.
        /// </summary>
        /// <typeparam name="T">The type of the MADA file</typeparam>
        /// <returns>Returns the MADA files</returns>
        IEnumerable<T> GetFiles<T>() where T : MadaFile;
    }
}
