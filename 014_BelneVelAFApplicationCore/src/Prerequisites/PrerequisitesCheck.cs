namespace BelneVel.AFApplicationCore.Prerequisites
{
    /// <summary>
    /// The prerequisites check of the application core, for programs that have no prerequisites of their own.
    /// </summary>
    public static class PrerequisitesCheck
    {
        private static readonly GenericPrerequisitesCheck Check = new GenericPrerequisitesCheck();

        /// <inheritdoc cref="GenericPrerequisitesCheck.EnsureFulfilledPrerequisites"/>
        public static bool EnsureFulfilledPrerequisites()
        {
            return Check.EnsureFulfilledPrerequisites();
        }

        /// <inheritdoc cref="GenericPrerequisitesCheck.InstallPrerequisites"/>
        public static void InstallPrerequisites()
        {
            Check.InstallPrerequisites();
        }
    }
}
