using System;

namespace BelneVel.DeploymentPackage.Recovery
{
    /// <summary>
    /// An option package found in the installation of an earlier WorkVisual version.
    /// </summary>
    public class RecoveredOptionPackage
    {
        public string OptionName { get; set; }

        public Version WorkVisualVersion { get; set; }
    }
}
