namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A container that can ask an FDT-FA DTM for its process image; the answer comes with
    /// <see cref="ISyritiaFdtContainer.OnGetProcessImageOperationFinishedEvent"/>.
    /// </summary>
    public interface IFdtFaProcessImageControl
    {
        /// <summary>Asks the DTM for its process image; false when the request was not sent.</summary>
        bool GetFdtFaProcessImageParameterRequest(IDtmProxy dtmProxy);
    }
}
