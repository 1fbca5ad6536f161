using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper.WildcardManipulation
{
    /// <summary>
    /// One history entry of an earlier wildcard edit, to be replayed when undoing.
    /// </summary>
    public class UndoneWildcardManipulationData
    {
        /// <summary>
        /// The changed value pair of a star manipulation
        /// </summary>
        public ChangedValuePair ChangedValuePair { get; set; }
    }
}
