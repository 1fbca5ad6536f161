// Stand-in for the FDT 1.x COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.Fdt100
{
    public interface IDtmOnlineParameter
    {
        bool DownloadRequest(string invokeId, string parameterPath);

        bool UploadRequest(string invokeId, string parameterPath);
    }
}
