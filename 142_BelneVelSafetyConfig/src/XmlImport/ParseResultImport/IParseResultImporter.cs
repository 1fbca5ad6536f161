using System.Collections.Generic;
using Syritia.Components;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;

namespace BelneVel.SafetyConfig.XmlImport.ParseResultImport
{
    /// <summary>
    /// Applies a parse result to the model, with one setter each for axes, the sphere pool and the
    /// view model. Only the sphere pool setter returns a bool. The axis and view model setters give
    /// no result. monitoringSpaceIndex and toolIndex are ints, so negative values can be passed.
    /// </summary>
    public interface IParseResultImporter
    {
        /// <summary>
        /// Imports the safety project from a <see cref="ParseResult"/>. This is an offline operation
        /// it does not use any online mechanism. The import is the next step after the <see cref="ParseResult"/> has been created.
        /// </summary>
        /// <param name="result">ParseResult contains list of all differences detected during comparison.</param>
        /// <param name="progress">Syritia progress object</param>
        /// <param name="allValueData">ValueDates from the infrastructure. E.g. ValueDates for Master Slave etc.</param>
        /// <returns>True if import was successful, false otherwise.</returns>
        bool ImportSafetyProjectFromParseResult(ParseResult result, IProgress progress, Dictionary<string, IValueData> allValueData);

        /// <summary>
        /// Method to set new value for a specific AxisData in all axes objects.
        /// </summary>
        /// <param name="id">Unique ParameterInfo id</param>
        /// <param name="newValue">New value of specific AxisData</param>
        /// <param name="monitoringSpaceIndex">Index of the current active monitoring space in the safety config user interface.</param>
        void SetValueToAxesObjects(string id, string newValue, int monitoringSpaceIndex);

        /// <summary>
        /// Methode to set new value for a specific Entry in the ToolSpherePool.
        /// </summary>
        /// <param name="id">Unique ParameterInfo id</param>
        /// <param name="newValue">New value of specific Entry</param>
        /// <param name="toolIndex">Index of the current active tool in the safety config user interface.</param>

        bool SetValueToSpherePoolObjects(string id, string newValue, int toolIndex);

        /// <summary>
        /// Method to set new value for a specific BindableValueData in the SafetyConfigViewModel object.
        /// </summary>
        /// <param name="id">Unique ParameterInfo id</param>
        /// <param name="newValue">New value of specific BindableValueData</param>
        void SetValueToViewModelObject(string id, string newValue);
    }
}
