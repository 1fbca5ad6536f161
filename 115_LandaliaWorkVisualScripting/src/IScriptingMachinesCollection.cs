namespace Landalia.WorkVisual.Scripting
{
  using System.Collections;
  using System.Collections.Generic;
  using System.Resources;
  using Microsoft.CodeAnalysis;


  /// <summary>
  /// Represents a list of machines.
  /// </summary>
  public interface IScriptingMachinesCollection :
    IScriptingObject,
    IEnumerable<IScriptingMachine>
  {
    #region properties

    /// <summary>
    /// Gets the robot that is created whenever a <see cref="IScriptingMachine"/> instance is added but does not exist yet.
    /// </summary>
    IScriptingRobot Robot { get; }

    /// <summary>
    /// Gets the machine at the specified position.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns><see cref="IScriptingMachine"/></returns>
    IScriptingMachine this[int index] { get; }

    /// <summary>
    /// Gets the machine with the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns><see cref="IScriptingMachine"/></returns>
    IScriptingMachine this[string name] { get; }
    #endregion properties

    #region methods

    /// <summary>
    /// Adds a new machine with the default catalog to the list of machines if it is not in the list yet.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns><see cref="IScriptingMachine"/></returns>
    IScriptingMachine AddMachine(string name);

    /// <summary>
    /// Adds a new machine with the specified catalog to the list of machines if it is not in the list yet.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="catalogName">The catalog name.</param>
    /// <returns><see cref="IScriptingMachine"/></returns>
    IScriptingMachine AddMachine(string name, string catalogName);

    /// <summary>
    /// Adds a new robot with the default catalog to the <see cref="Robot"/> list if it is not in the list yet.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns><see cref="IScriptingRobot"/></returns>
    IScriptingRobot AddRobot(string name);

    /// <summary>
    /// Adds a new robot with the specified catalog to the <see cref="Robot"/> list if it is not in the list yet.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="catalogName">The catalog name.</param>
    /// <returns><see cref="IScriptingRobot"/></returns>
    IScriptingRobot AddRobot(string name, string catalogName);

    /// <summary>
    /// Clears all machines of the collection.
    /// </summary>
    void Clear();

    #endregion methods
  }
}
