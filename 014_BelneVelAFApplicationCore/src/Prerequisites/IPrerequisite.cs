namespace BelneVel.AFApplicationCore.Prerequisites
{
    /// <summary>
    /// Defines the common prerequisits interface in case of extensions.
    /// </summary>
    /// <remarks>
    /// Should not be used in the core level.
    /// </remarks>
    public interface IPrerequisite
    {
        /// <summary>
        /// Checks prerequisite.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// If called outside Anwendungsframework (for example by Installer), a custom CommandProcessor needs to be registered in the CommandProcessor class:
        /// CommandProcessor.RegisterCommandProcessor("extension", new EmpyCommandProcessor());
        /// Otherwise this method fails inside extensions in install mode.
        /// </remarks>
        PrerequisiteCheckResult Check();

        /// <summary> Installs prerequisite. </summary>
        void Solve();
    }

    /// <summary>
    /// This is a helper enum containing all relevant states when trying to solve a prerequsite.
    /// </summary>
    public enum PrerequisitesResult
    {
        /// <summary>
        /// Possible outcomes of solving a prerequisite. Installing means the install has been
        /// started but has not yet finished.
        /// </summary>
        AlreadyFulFilled,
        Installed,
        Installing
    }

}
