using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Interface for the file manipulation differ.
    /// </summary>
    public interface IFileManipulationDiffer
    {
        /// <summary>
        /// Builds a diff of the origin and manipulated content. Changes are collected and can be executed on the origin.
        /// </summary>
        /// <param name="mergeContext">context parameter for merge diff</param>
        void Merge(MergeContext mergeContext);
    }
}
