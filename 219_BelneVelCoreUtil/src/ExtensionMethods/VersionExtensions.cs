using System;

namespace BelneVel.CoreUtil.ExtensionMethods
{
    public static class VersionExtensions
    {
        /// <summary>
        /// Gives the version with every undefined field (-1) set to 0, so that "1.2" and "1.2.0.0" compare equal.
        /// </summary>
        public static Version NormalizeVersion(this Version version)
        {
            if (version == null)
            {
                return null;
            }

            return new Version(version.Major, Math.Max(version.Minor, 0), Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
        }
    }
}
