// Stand-in for the FDT 1.x COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.Fdt100
{
    public interface IFdtChannelSubTopology
    {
        void OnAddChild(string childsystemTag);

        void OnRemoveChild(string childsystemTag);

        bool ScanRequest(string invokeId);

        bool ValidateAddChild(string childsystemTag);

        bool ValidateRemoveChild(string childsystemTag);
    }
}
