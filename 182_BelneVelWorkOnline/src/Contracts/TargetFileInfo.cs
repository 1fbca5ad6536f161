/*
 * Target entry for a file that carries two checksums besides its path.
 */
namespace BelneVel.WorkOnline.Contracts
{
    public class TargetFileInfo : TargetInfo
    {
        public TargetFileInfo(string path, string checksum, string simpleChecksum) : base(path)
        {
            Checksum = checksum;
            SimpleChecksum = simpleChecksum;
        }

        public string Checksum { get; }

        public string SimpleChecksum { get; }

        /// <summary>
        /// Equality and hashing come from TargetInfo and use only the path, so the checksums do not
        /// affect them. This output adds both checksums and prints null for a missing one.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Path))
            {
                return Path + " (Checksum: " + (Checksum ?? "null") + " / SimpleChecksum: " + (SimpleChecksum ?? "null") + ")";
            }

            return base.ToString();
        }
    }
}
