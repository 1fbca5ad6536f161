/*
 * Contract for content that can write itself to a stream.
 */
using System.IO;

namespace Landalia.MachineConfig.Files
{
    public interface IMachineConfigFile
    {
        void WriteTo(Stream stream);
    }
}
