// Stand-in for the FDT 1.x COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.Fdt100
{
    public interface IFdtTopology
    {
        string GetChildNodes(string systemTag, string channelPath);

        IDtm GetDtmForSystemTag(string systemTag);

        string GetParentNodes(string systemTag);

        /// <summary>Creates an instance of the catalog DTM with that DTM info document under the channel path (project root when empty); its system tag.</summary>
        string CreateChild(string dtmInfo, string parentPath);

        /// <summary>The DTM info documents of the catalog's DTMs as one list document.</summary>
        string GetDtmInfoList();

        /// <summary>Removes the DTM with that system tag from the channel with that path; false when it is not there or may not go.</summary>
        bool DeleteChild(string systemTag, string channelPath);
    }
}
