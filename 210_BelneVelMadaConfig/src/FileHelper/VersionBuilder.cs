/*
 * An empty builder class with only a parameterless constructor and no state.
 */
namespace BelneVel.MadaConfig.FileHelper
{
    public class VersionBuilder
    {
        public VersionBuilder()
        {
        }
    }
}
