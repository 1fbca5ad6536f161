using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses
{
    /// <summary>
    /// Interface for execution model differ 
    /// </summary>
    public interface IChangedValueRecognizer
    {
        /// <summary>
        /// Collects the differences between file contents.
        /// </summary>
        /// <param name="originContent">A collection of the original content.</param>
        /// <param name="manipulatedContent">A collection of the merged content.</param>
        /// <returns>A list of model which represents the differences.</returns>
        IList<FileManipulationDifference> GetFileManipulationDifferences(IList<string> originContent, IList<string> manipulatedContent);
    }
}
