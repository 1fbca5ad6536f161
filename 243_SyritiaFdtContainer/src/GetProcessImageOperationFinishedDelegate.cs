using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A DTM answered the request for its process image: whether it succeeded, and the image (null when it did not).
    /// </summary>
    public delegate void GetProcessImageOperationFinishedDelegate(string senderSystemTag, bool success, IFdtFaProcessImage processImage);
}
