// Stand-in for WiX DTF Microsoft.Deployment.WindowsInstaller (not served as a package, wraps the native msi.dll): only the members this code calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Deployment.WindowsInstaller.Package
{
    /// <summary>
    /// Opens the file like DTF: a missing file or a file that is no OLE compound document (the
    /// container of every .msi) is refused. The MSI tables themselves cannot be decoded without
    /// msi.dll, so the summary information and the Property table read as empty.
    /// </summary>
    public class InstallPackage : IDisposable
    {
        private static readonly byte[] CompoundFileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        public InstallPackage(string packagePath, DatabaseOpenMode openMode)
        {
            if (!File.Exists(packagePath))
                throw new FileNotFoundException("The installer package was not found.", packagePath);

            var header = new byte[CompoundFileSignature.Length];
            using (var stream = File.OpenRead(packagePath))
            {
                if (stream.Read(header, 0, header.Length) != header.Length || !StartsWithSignature(header))
                    throw new InstallerException($"The file '{packagePath}' is not a valid installer package.");
            }

            SummaryInfo = new SummaryInfo();
            Property = new PropertyTable();
        }

        public SummaryInfo SummaryInfo { get; }

        public PropertyTable Property { get; }

        public void Dispose()
        {
        }

        private static bool StartsWithSignature(byte[] header)
        {
            for (var i = 0; i < CompoundFileSignature.Length; i++)
                if (header[i] != CompoundFileSignature[i]) return false;
            return true;
        }

        public class PropertyTable
        {
            private readonly Dictionary<string, string> values = new Dictionary<string, string>();

            public string this[string name] => values.TryGetValue(name, out var value) ? value : null;
        }
    }
}
