namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// File operations beyond <see cref="File"/>.
    /// </summary>
    public static class FileExtended
    {
        /// <summary>
        /// Copies the file (overwriting the target) when it exists, into <paramref name="destFileName"/> or, when
        /// that is an existing folder, under the same name into it; returns the copy's path, or null when the
        /// source does not exist.
        /// </summary>
        public static string CopyIfExisting(this string sourceFileName, string destFileName)
        {
            if (!File.Exists(sourceFileName))
            {
                return null;
            }

            if (Directory.Exists(destFileName))
            {
                destFileName = Path.Combine(destFileName, Path.GetFileName(sourceFileName));
            }

            var directory = Path.GetDirectoryName(destFileName);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            File.Copy(sourceFileName, destFileName, true);
            return destFileName;
        }

        public static bool DeleteIfExisting(this string path)
        {
            return DeleteIfExisting(path, false);
        }

        /// <summary>
        /// Deletes the file when it exists; a read-only file is made writable first when asked.
        /// Returns whether a file was deleted.
        /// </summary>
        public static bool DeleteIfExisting(this string path, bool removeReadOnlyAttribute)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }

            if (removeReadOnlyAttribute)
            {
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
            }

            File.Delete(path);
            return true;
        }

        /// <summary>
        /// Moves the file, replacing an existing target.
        /// </summary>
        public static void Move(string sourceFileName, string destFileName)
        {
            if (File.Exists(destFileName) && !string.Equals(Path.GetFullPath(sourceFileName), Path.GetFullPath(destFileName), StringComparison.OrdinalIgnoreCase))
            {
                DeleteIfExisting(destFileName, true);
            }

            File.Move(sourceFileName, destFileName);
        }

        /// <summary>
        /// The last part of a file or directory path (a trailing separator is ignored).
        /// </summary>
        public static string GetName(this string path)
        {
            return Path.GetFileName(path?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        public static string GetNameWithoutExtension(this string path)
        {
            return Path.GetFileNameWithoutExtension(path.GetName());
        }

        public static string GetMd5Hash(this string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return GetMd5Hash(stream);
            }
        }

        /// <summary>
        /// The MD5 hash of the stream's content as lower-case hex digits.
        /// </summary>
        public static string GetMd5Hash(Stream stream)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        /// <summary>
        /// A quick checksum: the sum of all bytes of the stream, written as a decimal number.
        /// </summary>
        public static string GetSimpleChecksum(this Stream stream)
        {
            long sum = 0;
            var buffer = new byte[81920];
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (var i = 0; i < read; i++)
                {
                    sum += buffer[i];
                }
            }

            return sum.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
