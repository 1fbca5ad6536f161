using System;
using BelneVel.DeploymentPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Controller type and firmware version of a controller in the project.
    /// </summary>
    public class KrcVersionInfo
    {
        public KrcVersionInfo(KrcType krcType, Version version)
        {
            this.KrcType = krcType;
            this.Version = version;
        }

        public KrcType KrcType { get; }

        public Version Version { get; }
    }
}
