/*
 * Implements the delay by blocking the calling thread for the given time.
 */
using System;
using System.Threading;

namespace BelneVel.DeploymentPackage.Installer.Helper
{
    public class ThreadDelayer : IDelayer
    {
        public void Delay(TimeSpan delayTime)
        {
            Thread.Sleep(delayTime);
        }
    }
}
