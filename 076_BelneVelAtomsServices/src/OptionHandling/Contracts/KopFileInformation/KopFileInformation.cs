/*
 * Records which tool created a file and which tool last modified it. The tool-taking constructor
 * sets only the creation tool.
 */
namespace BelneVel.AtomsServices.OptionHandling.Contracts.KopFileInformation
{
    public class KopFileInformation
    {
        public KopFileInformation()
        {
        }

        public KopFileInformation(KopFileToolInformation creationTool)
        {
            this.CreationTool = creationTool;
        }

        public KopFileToolInformation CreationTool { get; set; }
        public KopFileToolInformation LastModifiedTool { get; set; }
    }
}
