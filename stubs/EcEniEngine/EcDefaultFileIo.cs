// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// The files the engine reads and writes: ESI files (*.xml) in <see cref="EsiPath"/>, EMI files in
    /// <see cref="EmiPath"/>, the ESI cache and the log file.
    /// </summary>
    public class EcDefaultFileIo
    {
        public string EmiPath { get; set; }

        public string EsiPath { get; set; }

        public string SchemaPath { get; set; }

        public string EsiCacheFilename { get; set; }

        public string LogFileName { get; set; }

        /// <summary>The engine's log file.</summary>
        public string GetLogFileName()
        {
            return this.LogFileName;
        }

        /// <summary>The folder of the engine's assembly, with a trailing separator.</summary>
        public static string GetInstallDir()
        {
            string dir = Path.GetDirectoryName(typeof(EcDefaultFileIo).Assembly.Location) ?? string.Empty;
            return dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>The ESI cache to read, or null when there is none yet.</summary>
        public virtual Stream GetReadEsiCacheStream()
        {
            string file = this.EsiCacheFilename;
            return !string.IsNullOrEmpty(file) && File.Exists(file) ? File.OpenRead(file) : null;
        }

        /// <summary>The ESI cache to write, or null when no cache file is set.</summary>
        public virtual Stream GetWriteEsiCacheStream()
        {
            string file = this.EsiCacheFilename;
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            return File.Create(file);
        }

        /// <summary>The names of the ESI files (*.xml) in <see cref="EsiPath"/>.</summary>
        public virtual HashSet<string> GetEsiSet()
        {
            return GetFileSet(this.EsiPath, "*.xml");
        }

        /// <summary>The names of the EMI files (*.emi) in <see cref="EmiPath"/>.</summary>
        public virtual HashSet<string> GetEmiSet()
        {
            return GetFileSet(this.EmiPath, "*.emi");
        }

        /// <summary>Opens an ESI file of <see cref="GetEsiSet"/>.</summary>
        public virtual Stream GetReadEsiStream(string esiName)
        {
            return File.OpenRead(Path.Combine(NativePath(this.EsiPath), esiName));
        }

        /// <summary>Opens an EMI file of <see cref="GetEmiSet"/>.</summary>
        public virtual Stream GetReadEmiStream(string emiName)
        {
            return File.OpenRead(Path.Combine(NativePath(this.EmiPath), emiName));
        }

        private static HashSet<string> GetFileSet(string path, string pattern)
        {
            string dir = NativePath(path);
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            }

            return new HashSet<string>(
                Directory.GetFiles(dir, pattern).Select(Path.GetFileName),
                StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The callers end their folders with a backslash; this host may use another separator.</summary>
        private static string NativePath(string path)
        {
            return path?.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
