using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Contains parameter names used in xchg and xchgxml files.
    /// </summary>
    internal static class WellKnownParameterNames
    {
        /// <summary>
        /// The name of the general parameter that determines if the unintall should be generated
        /// </summary>
        internal const string GenerateUnintallParameterName = "GenerateUnintall";

        /// <summary>
        /// Parameter for the old file.
        /// </summary>
        internal const string OldFileParameterName = "OldFile";

        /// <summary>
        /// Parameter for the upgrade file.
        /// </summary>
        internal const string UpgradeFileParameterName = "UpgradeFile";

        /// <summary>
        /// Parameter for recursive search.
        /// </summary>
        internal const string IsRecursiveSearchParameterName = "IsRecursiveSearch";

        /// <summary>
        /// Parameter for file manipulation source type
        /// </summary>
        internal const string FileManipulationSourceTypeParameterName = "FileManipulationSourceType";

        /// <summary>
        /// Parameter for file manipulation condition
        /// </summary>
        internal const string ConditionsParameterName = "Conditions";

        /// <summary>
        /// Parameter for additional parameters, e.g. the mastercalandandmeasure_disabled.ini update action.
        /// </summary>
        internal const string AdditionalParameterParameterName = "AdditionalParameter";

        /// <summary>
        /// General parameter for comments
        /// </summary>
        internal const string CommentParameterName = "Comment";
    }
}
