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

        /// <summary>
        /// Gets or sets the version of the option package (null when its folder names none).
        /// </summary>
        public Version OptionVersion { get; set; }

        /// <summary>
        /// Gets or sets the path of the package's icon (null when it has none).
        /// </summary>
        public string IconPath { get; set; }
    }
}
