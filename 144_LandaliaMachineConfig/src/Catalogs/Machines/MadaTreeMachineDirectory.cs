/*
 * Holds one machine directory found under a root, with its type, and computes its path relative to
 * that root.
 */
using System;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public class MadaTreeMachineDirectory
    {
        public MadaTreeMachineDirectory(MadaTreeMachineDirectoryType type, IDirectoryInfo rootDirectory, IDirectoryInfo machineDirectory)
        {
            this.Type = type;
            this.Root = rootDirectory ?? throw new ArgumentNullException(nameof(rootDirectory));
            this.Directory = machineDirectory ?? throw new ArgumentNullException(nameof(machineDirectory));
            // Removes every occurrence of the root's full path, then strips leading separators.
            // Example: root C:\Mada and directory C:\Mada\Line1\M1 give Line1\M1.
            this.RelativeDirectory = this.Directory.FullName.Replace(this.Root.FullName, string.Empty).TrimStart(System.IO.Path.DirectorySeparatorChar).TrimStart(System.IO.Path.AltDirectorySeparatorChar);
        }

        public MadaTreeMachineDirectoryType Type { get; }

        public IDirectoryInfo Root { get; }

        public IDirectoryInfo Directory { get; }

        public string RelativeDirectory { get; }

        public override string ToString()
        {
            return $"Type: {this.Type}, Directory: {this.Directory}";
        }
    }
}
