using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses
{
    /// <summary>
    /// Interface for file manipulation history restorer.
    /// </summary>
    public interface IFileManipulationHistoryRestorer
    {
        /// <summary>
        /// Restores originalContent from manipulated content by using the origin content.
        /// </summary>
        /// <param name="changedValuePair">the changedValuePair</param>
        /// <param name="manipulatedContent">the manipulatedContent</param>
        /// <param name="originalContent">the originalContent</param>
        /// <returns>a restored original content files list</returns>
        List<string> RestoreOriginalContent(ChangedValuePair changedValuePair, IList<string> manipulatedContent, IList<string> originalContent);

        /// <summary>
        /// Restores a history.
        /// </summary>
        /// <param name="changedValuePair">the changedValuePair</param>
        /// <param name="origin">the origin</param>
        /// <returns>a restored origin</returns>
        List<string> RestoreHistory(ChangedValuePair changedValuePair, IEnumerable<string> origin);
    }
}
