/*
 * Holds one display row per target platform: its label, the dependency rows under it, and an
 * IsInformation flag set on placeholder rows.
 */
namespace BelneVel.PriviVik.Components.Kop
{
    using System.Collections.Generic;

    public class KopFileInformationPlatformDependency
    {
        public KopFileInformationPlatformDependency()
        {
            Dependencies = new List<KopFileInformationDependency>();
        }

        public List<KopFileInformationDependency> Dependencies { get; set; }

        public bool IsInformation { get; set; }

        public string PlatformVersion { get; set; }
    }
}
