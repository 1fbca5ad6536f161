using System.Collections.Generic;

using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Provides a Mapping list
    /// </summary>
    public interface IInputReader
    {
        /// <summary>
        ///     Get a mapping list
        /// </summary>
        /// <returns>The mapping list</returns>
        IList<Mapping> GetMappings();
    }
}
