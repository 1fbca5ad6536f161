namespace Landalia.WorkVisual.Scripting
{
  using System.Collections;
  using System.Collections.Generic;
  using System.Resources;
  using Microsoft.CodeAnalysis;


  /// <summary>
  /// Represents a list of resource elements.
  /// </summary>
  public interface IScriptingResourceList :
    IScriptingObject,
    IEnumerable<IScriptingResource>
  {
    #region properties 

    /// <summary>
    /// Gets the count of the instance.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Gets the name of the instance.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the <see cref="IScriptingResource"/> instance of the resource list at the specified position.
    /// </summary>
    /// <param name="index">The index.</param>
    IScriptingResource this[int index] { get; }

    /// <summary>
    /// Gets the <see cref="IScriptingResource"/> instance of the resource list with the specifed name.
    /// </summary>
    /// <param name="name">The name.</param>
    IScriptingResource this[string name] { get; }

    #endregion properties
  }
}
