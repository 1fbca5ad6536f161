using System.Collections.Generic;

using BelneVel.ProjectGenerator.Action;
using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     An interface for any ActionList Generator
    /// </summary>
    public interface IActionListGenerator
    {
        /// <summary>
        ///     Analazes an input reader to find out which element are needed by the config
        /// </summary>
        /// <param name="inputReader">The input reader which to analyze</param>
        /// <returns>all needed elements</returns>
        IList<ActionDescription> GetActionList(IInputReader inputReader);
    }
}
