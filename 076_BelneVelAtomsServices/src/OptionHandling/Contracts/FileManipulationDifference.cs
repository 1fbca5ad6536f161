namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    ///     Container for the original and manipulated section data.
    /// </summary>
    public class FileManipulationDifference
    {
        /// <summary>
        ///     The manipulated value content of all manipulated file parts.
        /// </summary>
        public string ManipulatedValue { get; set; }

        /// <summary>
        ///     The original value content of all manipulated section parts.
        /// </summary>
        public string OriginalValue { get; set; }
    }
}
