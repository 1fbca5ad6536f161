// Stand-in for the FDT 1.x COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.Fdt100
{
    public interface IFdtContainer : IFdtTopology
    {
        new IDtm GetDtmForSystemTag(string systemTag);

        string GetXmlSchemaPath();

        bool LockDataSet(string systemTag);

        bool UnlockDataSet(string systemTag);

        bool SaveRequest(string systemTag);
    }
}
