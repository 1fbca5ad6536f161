using BelneVel.DeploymentPackage.Installer.Implementation;

namespace BelneVel.DeploymentPackage.Installer
{

    /// <summary>
    /// Defines a factory for creating <see cref="ISolutionContainer"/> instances.
    /// </summary>
    /// <seealso cref="ISolutionContainer"/>
    public interface ISolutionContainerFactory
    {
        /// <summary>
        /// Container for the incoming project of the session.
        /// </summary>
        ISolutionContainer CreateNewFileContainer(ProjectInstallationSession session);

        /// <summary>
        /// Container for the currently active project.
        /// </summary>
        ISolutionContainer CreateActiveFileContainer(ProjectInstallationSession session);

        /// <summary>
        /// Container for the base project that modifications are compared against.
        /// </summary>
        ISolutionContainer CreateBaseFileContainer(ProjectInstallationSession session);
    }

}
