namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// The process image a DTM of the FDT factory automation addendum (FDT-FA) reports: the document of its masters,
    /// devices, IOs and signals with their addresses. The container hands it on with
    /// <see cref="ISyritiaFdtContainer.OnGetProcessImageOperationFinishedEvent"/>; only the members its readers use are declared.
    /// </summary>
    public interface IFdtFaProcessImage
    {
        /// <summary>The process image document as the DTM gave it.</summary>
        string Xml { get; }

        /// <summary>The masters of the process image with their devices, IOs and signals.</summary>
        FdtFaMasters Masters { get; }
    }
}
