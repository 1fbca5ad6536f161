namespace Landalia.WorkVisual.Scripting
{
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Resources;
  using Microsoft.CodeAnalysis;


  /// <summary>
  /// Represents a robots network of a cell.
  /// </summary>
  public interface IScriptingRobotsNetwork :
    IScriptingObject,
    IEnumerable<IScriptingController>
  {
    #region properties

    /// <summary>
    /// Gets or sets the display name.
    /// </summary>
    string DisplayName { get; set; }

    /// <summary>
    /// Gets the <see cref="IScriptingRoboTeamsCollection"/> instance.
    /// </summary>
    IScriptingRoboTeamsCollection RoboTeams { get; }

    /// <summary>
    /// Gets or sets the time master.
    /// </summary>
    IScriptingController TimeMaster { get; set; }

    /// <summary>
    /// Gets the controller at the specified position.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns><see cref="IScriptingController"/></returns>
    IScriptingController this[int index] { get; }

    /// <summary>
    /// Gets the controller with the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns><see cref="IScriptingController"/></returns>
    IScriptingController this[string name] { get; }

    #endregion properties

    #region methods

    /// <summary>
    /// Adds controllers to the robot network.
    /// </summary>
    /// <param name="controllers">The controllers.</param>
    void AddController(params IScriptingController[] controllers);

    /// <summary>
    /// Removes the instance from the robots network collection.
    /// </summary>
    void Remove();

    /// <summary>
    /// Removes controllers from the robot network.
    /// </summary>
    /// <param name="controllers">The controllers.</param>
    void RemoveController(params IScriptingController[] controllers);

    #endregion methods
  }
}
