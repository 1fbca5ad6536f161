/*
 * Links a target file path to a node collection allowing one entry per node type; the collection
 * starts empty and TargetFilePath stays null until set.
 */
namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Data
{
    public class DependencyFileInfo
    {
        public DependencyFileInfo()
        {
            DependencyNodeDatas = new UniqueDependencyNodeDataCollection();
        }

        public UniqueDependencyNodeDataCollection DependencyNodeDatas { get; set; }

        public string TargetFilePath { get; set; }
    }
}
