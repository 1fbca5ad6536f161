namespace Landalia.WorkVisual.Scripting
{
  using System.Collections;
  using System.Collections.Generic;
  using System.Resources;
  using Microsoft.CodeAnalysis;


  /// <summary>
  /// Represents a robo team collection of a cell.
  /// </summary>
  public interface IScriptingRoboTeamsCollection :
    IEnumerable<IScriptingRoboTeam>
  {
    #region properties

    /// <summary>
    /// Gets the robo team at the specified position.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns><see cref="IScriptingRoboTeam"/></returns>
    IScriptingRoboTeam this[int index] { get; }

    /// <summary>
    /// Gets the robo team with the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns><see cref="IScriptingRoboTeam"/></returns>
    IScriptingRoboTeam this[string name] { get; }

    #endregion properties

    #region methods

    /// <summary>
    /// Creates a new robo team.
    /// </summary>
    /// <returns><see cref="IScriptingRoboTeam"/></returns>
    IScriptingRoboTeam Create();

    /// <summary>
    /// Creates a new robo team with the specified name and controllers.
    /// </summary>
    /// <returns><see cref="IScriptingRoboTeam"/></returns>
    IScriptingRoboTeam Create(string name, params IScriptingController[] controllers);

    #endregion methods
  }
}
