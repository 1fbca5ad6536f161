/*
 * Carries the outcome of one build step: whether it succeeded, its external file manifest, and the
 * object to serialize.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public struct IntermediateBuildResult
    {
        public bool BuildSucceeded { get; set; }
        public ExternalFileManifest ExternalFileManifest { get; set; }
        public object SerializableObject { get; set; }
    }
}
