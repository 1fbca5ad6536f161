using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// This class recognizes whether an option should be installed with respect to the history or from the
    /// original source.
    /// </summary>
    public class UseHistoryRecognizer
    {
        /// <summary>
        /// Gets a value indicating whether to use option history or load the actual option files during installation.
        /// </summary>
        /// <param name="isHistoryAvailable">Indicates whether an installation history is available.</param>
        /// <param name="ignoreHistoryOnUpdate">Define whether the history should be ignored on update.</param>
        /// <param name="ignoreHistoryOnReinstall">Define whether the history should be ignored on re-installation.</param>
        /// <param name="instructionOperationType">The planned installation operation.</param>
        /// <returns>A value indicating whether to use option history or load the actual option files during installation.</returns>
        public static bool GetUseHistory(
            bool isHistoryAvailable,
            bool ignoreHistoryOnUpdate,
            bool ignoreHistoryOnReinstall,
            InstructionOperationType instructionOperationType)
        {
            if (!isHistoryAvailable)
            {
                return false;
            }

            // For an update, the history is used unless it is explicitly ignored. The reinstall
            // flag plays no part here.
            if (instructionOperationType == InstructionOperationType.Update)
            {
                return !ignoreHistoryOnUpdate;
            }

            // Any operation other than update or reinstall never uses the history.
            return instructionOperationType == InstructionOperationType.Reinstall && !ignoreHistoryOnReinstall;
        }


        /// <summary>
        /// Gets a value indicating whether the option package supports the option to change
        /// the setting whether to use option history or always load the actual option files during an installation.
        /// </summary>
        /// <param name="instructionOperationType">The planned installation operation.</param>
        /// <param name="isHistoryAvailable">Indicates whether an installation history is available.</param>
        /// <param name="ignoreHistoryOnReinstall">Indicates whether history is to be ignored on reinstallation, if available.</param>
        /// <returns>CanUseHistoryBeOverridden</returns>
        public static bool GetUseHistoryCanBeOverridden(
            bool isHistoryAvailable,
            bool ignoreHistoryOnReinstall,
            InstructionOperationType instructionOperationType)
        {
            if (!isHistoryAvailable)
            {
                return false;
            }

            // This mirrors the reinstall branch of GetUseHistory, so it is true exactly when a
            // reinstall would use the history. Updates are never overridable.
            return instructionOperationType == InstructionOperationType.Reinstall && !ignoreHistoryOnReinstall;
        }
    }
}
