using System.IO;
using System.Reflection;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// A file shipped as manifest resource of this assembly; the resource name is its full name.
    /// </summary>
    internal class EmbeddedFileInfo : IFileInfo
    {
        private static readonly Assembly ResourceAssembly = typeof(EmbeddedFileInfo).Assembly;

        public EmbeddedFileInfo(string resourceName)
        {
            this.FullName = resourceName;
        }

        public string FullName { get; }

        /// <summary>
        /// The resource name without its namespace prefix, e.g. MachineInformation.xml.
        /// </summary>
        public string Name
        {
            get
            {
                var withoutExtension = Path.GetFileNameWithoutExtension(this.FullName);
                var dot = withoutExtension.LastIndexOf('.');
                return dot < 0 ? this.FullName : this.FullName.Substring(dot + 1);
            }
        }

        public bool Exists => ResourceAssembly.GetManifestResourceInfo(this.FullName) != null;

        public Stream OpenRead()
        {
            return ResourceAssembly.GetManifestResourceStream(this.FullName) ?? throw new FileNotFoundException("The embedded file is not part of the assembly.", this.FullName);
        }
    }
}
