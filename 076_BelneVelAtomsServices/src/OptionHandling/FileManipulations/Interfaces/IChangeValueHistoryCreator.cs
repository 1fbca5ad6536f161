using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    /// <summary>
    /// Interface for ChangeValueHistoryCreator
    /// </summary>
    public interface IChangeValueHistoryCreator
    {
        /// <summary>
        /// Gets a the new value and a old value.
        /// </summary>
        /// <param name="actionFileContent">The action file content which contains the new value.</param>
        /// <param name="targetFileContent">The target file content which contains the old value.</param>
        /// <param name="useIniManipulationMode">specifies whether the content is an INI-formatted string and manipulations should only be performed within the matching section</param>
        /// <returns>The pair of old and new file content.</returns>
        ChangeValueExecutionResults GetChangeValueExecutionResults(string actionFileContent,
            string targetFileContent,
            bool useIniManipulationMode = false);
    }
}
