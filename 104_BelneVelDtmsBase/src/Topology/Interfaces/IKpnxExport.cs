/*
 * Writes the configuration to a file path, optionally recursing into nested configurations.
 */
namespace BelneVel.Dtms.Base.Topology.Interfaces
{
    public interface IKpnxExport
    {
        void ExportConfiguration(string filePath, bool recursive);
    }
}
