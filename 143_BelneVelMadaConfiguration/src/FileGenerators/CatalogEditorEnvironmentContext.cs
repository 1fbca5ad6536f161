using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class CatalogEditorEnvironmentContext : IEnvironmentContext
    {
        public string KrcType
        {
            get
            {
                return "KRC";
            }
        }

        public string KinematicType
        {
            get
            {
                return "ExternalKinematic";
            }
        }

        public System.Version KrcVersion
        {
            get
            {
                // A new Version object is built on each read, always equal to 8.3.0.0.
                return new System.Version(8, 3, 0, 0);
            }
        }

        public EnvironmentInfo EnvironmentInfo
        {
            get
            {
                return EnvironmentInfo.CatalogEditor;
            }
        }
    }
}
