/*
 * Handles session-wide installation steps: checking prerequisites, creating global actions,
 * handling notifications and verifying a session. It also supplies the post action that performs
 * the reinit.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    public interface IGlobalActionHandler
    {

        void CheckPrerequisites(IInstallationSession session);

        void CreateGlobalActions(IInstallationSession session);

        /// <summary>
        /// Creates the reinit action.
        /// </summary>
        /// <returns>The reinit action.</returns>
        PostAction CreateReinitAction();

        void HandleInstallationNotifications(IInstallationSession session);

        void VerifySession(IInstallationSession session);
    }
}
