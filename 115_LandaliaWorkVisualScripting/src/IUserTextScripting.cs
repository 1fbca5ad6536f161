namespace Landalia.WorkVisual.Scripting
{
  using System.Globalization;
  using System.Resources;
  using Microsoft.CodeAnalysis;


  /// <summary>
  /// Represents all resource elements.
  /// </summary>
  public interface IUserTextScripting :
    IScriptingObject
  {
    #region properties

    /// <summary>
    /// Gets the resource list of the analog inputs.
    /// </summary>
    IScriptingResourceList AnalogInputs { get; }

    /// <summary>
    /// Gets the resource list of the analog outputs.
    /// </summary>
    IScriptingResourceList AnalogOutputs { get; }

    /// <summary>
    /// Gets the resource list of the counters.
    /// </summary>
    IScriptingResourceList Counters { get; }

    /// <summary>
    /// Gets the resource list of the CYC flags.
    /// </summary>
    IScriptingResourceList CycFlags { get; }

    /// <summary>
    /// Gets the resource list of the flags.
    /// </summary>
    IScriptingResourceList Flags { get; }

    /// <summary>
    /// Gets the resource list of the inputs.
    /// </summary>
    IScriptingResourceList Inputs { get; }

    /// <summary>
    /// Gets the resource list of the outputs.
    /// </summary>
    IScriptingResourceList Outputs { get; }

    /// <summary>
    /// Gets the resource list of the timers.
    /// </summary>
    IScriptingResourceList Timers { get; }

    #endregion properties

    #region methods

    /// <summary>
    /// Gets the specified resource list
    /// </summary>
    /// <param name="name">The resource name.</param>
    /// <returns>The resource list.</returns>
    IScriptingResourceList GetResourceList(string name);

    /// <summary>
    /// Exports the user texts.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="cultureInfo">The language culture information.</param>
    void Export(string filePath, string cultureInfo);

    /// <summary>
    /// Exports the user texts.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="cultureInfo">The language culture information.</param>
    void Export(string filePath, CultureInfo cultureInfo);

    /// <summary>
    /// Imports the user texts.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="cultureInfo">The language culture information.</param>
    void Import(string filePath, CultureInfo cultureInfo);

    /// <summary>
    /// Imports the user texts.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="cultureInfo">The language culture information.</param>
    /// <param name="deleteExisting">If <c>true</c>, any existing entries will be removed.</param>
    void Import(string filePath, CultureInfo cultureInfo, bool deleteExisting);

    /// <summary>
    /// Imports the user texts.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="cultureInfo">The language culture information.</param>
    void Import(string filePath, string cultureInfo);

    /// <summary>
    /// Imports the user texts.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="cultureInfo">The language culture information.</param>
    /// <param name="deleteExisting">If <c>true</c>, any existing entries will be removed.</param>
    void Import(string filePath, string cultureInfo, bool deleteExisting);

    #endregion methods
  }
}
