/*
 * Holds an integer data value together with the byte offset and byte length it occupies, all set
 * by the constructor and read-only afterwards.
 */
using BelneVel.AtomsServices.Interfaces.Safety;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public class BitstreamInfo : IBitstreamInfo
    {
        public BitstreamInfo(int data, int byteOffset, int byteLength)
        {
            Data = data;
            ByteLength = byteLength;
            ByteOffset = byteOffset;
        }

        public int Data { get; }

        public int ByteLength { get; }

        public int ByteOffset { get; }
    }
}
