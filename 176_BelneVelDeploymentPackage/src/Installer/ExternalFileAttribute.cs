/*
 * A [Flags] enum, so values combine bitwise; for example ReadOnly | Hidden is 3, and None (0)
 * means neither is set.
 */
using System;


namespace BelneVel.DeploymentPackage.Installer
{
    [Flags]
    public enum ExternalFileAttribute
    {
        None = 0,

        ReadOnly = 1,

        Hidden = 2
    }
}
