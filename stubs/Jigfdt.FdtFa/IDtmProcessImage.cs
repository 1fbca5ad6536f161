// Stand-in for the FDT factory automation addendum (FDT-FA) COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.FdtFa
{
    /// <summary>
    /// A DTM that reports its process image the FDT-FA way: it answers the request through the container's
    /// process image callback.
    /// </summary>
    public interface IDtmProcessImage
    {
        /// <summary>Asks the DTM for its process image; false when the DTM refused the request.</summary>
        bool GetProcessImageRequest(string invokeId);
    }
}
