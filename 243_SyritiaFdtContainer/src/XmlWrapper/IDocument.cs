namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A document a DTM offers among its functions (a manual, a data sheet), opened by the frame.
    /// </summary>
    public interface IDocument : IAbstractBaseElement
    {
        string Label { get; }

        /// <summary>
        /// The file or address of the document.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// The programs the DTM names to open the document with, or null.
        /// </summary>
        string[] OpenWith { get; }
    }
}
