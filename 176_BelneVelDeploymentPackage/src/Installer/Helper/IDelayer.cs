/*
 * Abstracts waiting for a given TimeSpan behind an interface.
 */
using System;

namespace BelneVel.DeploymentPackage.Installer.Helper
{
    public interface IDelayer
    {
        void Delay(TimeSpan delayTime);
    }
}
