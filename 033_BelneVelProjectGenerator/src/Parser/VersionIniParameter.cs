/*
 * Plain holder for the Version section values; each one stays null when its key is absent.
 */
namespace BelneVel.ProjectGenerator.Parser
{
    public class VersionIniParameter
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string Customer { get; set; }
        public string Build { get; set; }
        public string Date { get; set; }

    }
}
