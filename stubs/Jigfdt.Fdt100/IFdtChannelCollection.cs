// Stand-in for the FDT 1.x COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.Fdt100
{
    public interface IFdtChannelCollection
    {
        int Count { get; }

        System.Collections.IEnumerator GetEnumerator();

        IFdtChannel get_Item(ref object pvarIndex);
    }
}
