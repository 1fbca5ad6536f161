namespace Landalia.WorkVisual.Scripting
{
  using System.Collections;
  using System.Collections.Generic;
  using System.Resources;
  using Microsoft.CodeAnalysis;


  /// <summary>
  /// Represents a robots network collection of a cell.
  /// </summary>
  public interface IScriptingRobotsNetworksCollection :
    IEnumerable<IScriptingRobotsNetwork>
  {
    #region properties

    /// <summary>
    /// Gets the robots network at the specified position.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns><see cref="IScriptingRobotsNetwork"/></returns>
    IScriptingRobotsNetwork this[int index] { get; }

    /// <summary>
    /// Gets the robots network with the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns><see cref="IScriptingRobotsNetwork"/></returns>
    IScriptingRobotsNetwork this[string name] { get; }

    #endregion properties

    #region methods

    /// <summary>
    /// Creates a new robots network.
    /// </summary>
    /// <returns><see cref="IScriptingRobotsNetwork"/></returns>
    IScriptingRobotsNetwork Create();

    /// <summary>
    /// Creates a new robots network with the specified name and controllers.
    /// </summary>
    /// <returns><see cref="IScriptingRobotsNetwork"/></returns>
    IScriptingRobotsNetwork Create(string name, params IScriptingController[] controllers);

    #endregion methods
  }
}
