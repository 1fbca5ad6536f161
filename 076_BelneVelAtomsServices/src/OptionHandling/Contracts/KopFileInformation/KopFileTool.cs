namespace BelneVel.AtomsServices.OptionHandling.Contracts.KopFileInformation
{
    /// <summary>
    /// Enum of kop file build tools.
    /// </summary>
    public enum KopFileTool
    {
        /// <summary>
        /// Option Package editor
        /// </summary>
        OptionPackageEditor,

        /// <summary>
        /// Kop file builder
        /// </summary>
        KopFileBuilder,

        /// <summary>
        /// Engineering studio
        /// </summary>
        EngineeringStudio
    }
}
