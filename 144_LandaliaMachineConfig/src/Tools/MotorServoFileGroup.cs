/*
 * Holds the result of pairing motor and servo files for one id: the matched pairs, plus motor and
 * servo files that found no partner within that id.
 */
namespace Landalia.MachineConfig.Tools
{
    using System.Collections.Generic;
    using Files;

    public class MotorServoFileGroup
    {
        /// <summary>
        /// Stores the given lists as they are, without copying them and without null checks.
        /// </summary>
        public MotorServoFileGroup(string id, IList<MotorServoFilePair> files, IList<MotorFile> unpairedMotorFiles, IList<ServoFile> unpairedServoFiles)
        {
            Id = id;
            Files = files;
            UnpairedMotorFiles = unpairedMotorFiles;
            UnpairedServoFiles = unpairedServoFiles;
        }

        public string Id { get; }
        public IList<MotorServoFilePair> Files { get; }
        public IList<MotorFile> UnpairedMotorFiles { get; }
        public IList<ServoFile> UnpairedServoFiles { get; }
    }
}
