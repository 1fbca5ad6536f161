/*
 * Static helpers shared by the cache and the starter. The static constructor fixes the assembly
 * and program-data directories once. The helpers hash bytes or streams with SHA-1 into lowercase
 * hex and resolve relative paths against a working directory.
 */
namespace Landalia.Projector.Service
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    internal static class ProjectorServiceExtensions
    {
        static ProjectorServiceExtensions()
        {
            AssemblyDirectory = Path.GetDirectoryName(typeof(ProjectorServiceExtensions).Assembly.Location);
            ProgramDataDirectory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "LANDALIA",
                "ProjectorService");
        }

        public static string ProgramDataDirectory { get; }

        public static string AssemblyDirectory { get; }

        public static string GetSha1(this byte[] data)
        {
            using (SHA1 cryptoProvider = SHA1.Create())
            {
                return HexStringFromBytes(cryptoProvider.ComputeHash(data));
            }
        }

        /// <summary>
        /// Hashes from the stream's current position to its end.
        /// </summary>
        public static string GetSha1(this Stream data)
        {
            using (SHA1 cryptoProvider = SHA1.Create())
            {
                return HexStringFromBytes(cryptoProvider.ComputeHash(data));
            }
        }

        /// <summary>
        /// Rooted paths return unchanged; others are combined and normalized, so working directory
        /// C:\app with ..\Projector.exe gives C:\Projector.exe.
        /// </summary>
        public static string GetPath(string workingDir, string searchPath)
        {
            if (Path.IsPathRooted(searchPath))
            {
                return searchPath;
            }

            return Path.GetFullPath(Path.Combine(workingDir, searchPath));
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte, so 0x0A becomes 0a and a 20-byte SHA-1 gives
        /// 40 characters.
        /// </summary>
        private static string HexStringFromBytes(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (byte currentByte in bytes)
            {
                string currentString = currentByte.ToString("x2");
                sb.Append(currentString);
            }

            return sb.ToString();
        }
    }
}
