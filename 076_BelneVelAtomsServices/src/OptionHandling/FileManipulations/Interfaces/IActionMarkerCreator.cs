using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    /// <summary>
    /// Interface for the action marker creator.
    /// </summary>
    public interface IActionMarkerCreator
    {
        /// <summary>
        /// Generates an action marker.
        /// </summary>
        /// <param name="dataContext">The action data context.</param>
        /// <returns>The action markers for the given files.</returns>
        ActionMarker CreateActionMarker(IActionExecutionDataContext dataContext);

        /// <summary>
        /// Creates a custom action marker.
        /// </summary>
        /// <param name="startMarker">The custom start marker.</param>
        /// <param name="endMarker">The custom end marker.</param>
        /// <param name="removedtext">The custom removed text.</param>
        /// <returns>The created action marker.</returns>
        ActionMarker CreateCustomActionMarker(string startMarker, string endMarker, string removedtext);

        /// <summary>
        /// Generate a legacy edit action marker.
        /// </summary>
        /// <param name="dataContext">The action data context.</param>
        /// <returns>The action markers for the given files.</returns>
        ActionMarker CreateLegacyActionMarker(IActionExecutionDataContext dataContext);

        /// <summary>
        /// Generates a custom action marker to protect from multiple results.
        /// </summary>
        /// <returns>The created action marker.</returns>
        ActionMarker CreateIndexedActionMarker(ActionMarker actionMarker, int index);
    }
}
