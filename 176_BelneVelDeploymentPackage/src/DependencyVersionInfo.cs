using System;

namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// A dependency version converted from its string form.
    /// </summary>
    public class DependencyVersionInfo
    {
        public DependencyVersionInfo(bool isSupported, Version version)
        {
            IsSupported = isSupported;
            Version = version;
        }

        public bool IsSupported { get; }

        public Version Version { get; }
    }
}
