/*
 * Carries the install action that an InstallActionCollection event is about.
 */
using System;

namespace BelneVel.DeploymentPackage.Installer
{
    public class InstallActionEventArgs : EventArgs
    {
        public InstallActionEventArgs(InstallAction installAction)
        {
            InstallAction = installAction;
        }

        public InstallAction InstallAction { get; private set; }
    }
}
