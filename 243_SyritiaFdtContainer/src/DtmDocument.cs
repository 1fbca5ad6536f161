using Syritia.Fdt.Container.XmlWrapper;
namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A document a DTM names in its functions document.
    /// </summary>
    public class DtmDocument : IDocument
    {
        public DtmDocument(string label, string path, string[] openWith)
        {
            this.Label = label;
            this.Path = path;
            this.OpenWith = openWith != null && openWith.Length > 0 ? openWith : null;
        }

        public string Label { get; }

        public string Path { get; }

        public string[] OpenWith { get; }
    }
}
