using System;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting.Extensions
{
    /// <summary>
    /// Extensions related to <see cref="IScriptingCell"/>
    /// </summary>
    public static class ScriptingCellExtensions
    {
        /// <summary>
        /// Creates a team with no name and no controllers.
        /// </summary>
        public static IScriptingRoboTeam CreateRoboTeam(this IScriptingCell cell)
        {
            return cell.CreateRoboTeam(null);
        }

        public static IScriptingRoboTeam CreateRoboTeam(this IScriptingCell cell, string name)
        {
            return cell.CreateRoboTeam(name, null);
        }

        /// <summary>
        /// Creates a <see cref="IScriptingRoboTeam" />, optionally containing <see cref="IScriptingController" />s
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="name">The name.</param>
        /// <param name="controllers">The controllers.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="cell"/></exception>
        public static IScriptingRoboTeam CreateRoboTeam([NotNull] this IScriptingCell cell, string name, params IScriptingController[] controllers)
        {
            if (cell == null)
            {
                throw new ArgumentNullException(nameof(cell));
            }

            // Each call creates a new robots network on the cell and places the new team inside
            // it.
            return cell.RobotsNetworks.Create().RoboTeams.Create(name, controllers);
        }
    }
}
