/*
 * Contract for exporting a configuration to a file path, optionally recursively.
 */
namespace BelneVel.Dtms.Profinet.Interfaces;

public interface IKpnxExport
{
    void ExportConfiguration(string filePath, bool recursive);
}
