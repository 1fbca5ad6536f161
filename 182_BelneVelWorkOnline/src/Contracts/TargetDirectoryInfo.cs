/*
 * Target entry for a directory, identified only by its path.
 */
namespace BelneVel.WorkOnline.Contracts
{
    public class TargetDirectoryInfo : TargetInfo
    {
        public TargetDirectoryInfo(string path) : base(path)
        {
        }
    }
}
