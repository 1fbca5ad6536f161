/*
 * String constants: the partial solution extension, which includes its leading dot, and two root
 * folder names in the external files repository.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    public static class Constants
    {
        #region constants

        public const string PartialSolutionExtension = ".wvps";

        public const string KrcRootInExternalFilesRepository = "KRC";

        public const string ConfigRootInExternalFilesRepository = "Config";

        #endregion
    }
}
