/*
 * Computes checksums of files or streams, either as a lowercase hex MD5 digest or through
 * FileExtended's simple checksum. File reads go through a short retry on IOException, and any
 * failure while opening or hashing a file becomes the NoFileAccessChecksum marker, which
 * IsValidChecksum lets callers detect. One MD5 instance is shared by all calls and guarded by a
 * lock.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using BelneVel.CoreUtil.IO;
using BelneVel.WorkOnline.Contracts;
using JetBrains.Annotations;
namespace BelneVel.WorkOnline
{
    public class Md5ChecksumProvider : IChecksumProvider
    {
        /// <summary>
        /// Returned in place of a real checksum when a file cannot be opened or read. Callers test
        /// for it with IsValidChecksum instead of catching exceptions.
        /// </summary>
        public static readonly string NoFileAccessChecksum = "###_NO_FILE_ACCESS_###";

        private readonly MD5 md5Hasher;
        private readonly object syncObj = new object();

        public Md5ChecksumProvider()
        {
            md5Hasher = MD5.Create();
        }

        public string GetChecksum([NotNull] IFile file, bool simpleChecksum)
        {
            if (file == null)
            {
                throw new System.ArgumentNullException("file");
            }

            try
            {
                // The using block disposes the stream whether hashing returns normally or throws.
                using (var stream = OpenFileWithRetry(file))
                {
                    return simpleChecksum ? GetSimpleChecksum(stream) : GetChecksumInternal(stream);
                }
            }
            catch (System.Exception)
            {
                return NoFileAccessChecksum;
            }
        }

        public string GetChecksum(IFile file)
        {
            return GetChecksum(file, false);
        }

        public bool IsValidChecksum(string checksum)
        {
            return !NoFileAccessChecksum.Equals(checksum);
        }

        /// <summary>
        /// Unlike the file overloads, the stream overloads catch nothing, so read failures reach
        /// the caller.
        /// </summary>
        public string GetChecksum([NotNull] Stream stream, bool simpleChecksum)
        {
            return simpleChecksum ? GetSimpleChecksum(stream) : GetChecksumInternal(stream);
        }

        public string GetChecksum([NotNull] Stream stream)
        {
            return GetChecksum(stream, false);
        }

        /// <summary>
        /// Opens at most twice, sleeping 25 ms after each IOException. The third call throws
        /// InvalidOperationException, which GetChecksum turns into the marker. Other exception
        /// types are not retried.
        /// </summary>
        private static Stream OpenFileWithRetry(IFile file, int retryCount = 1)
        {
            try
            {
                if (retryCount >= 3)
                {
                    throw new System.InvalidOperationException("Could not open file for read");
                }

                return file.OpenRead();
            }
            catch (IOException)
            {
                Thread.Sleep(25);
                return OpenFileWithRetry(file, ++retryCount);
            }
        }

        private string GetChecksumInternal(Stream stream)
        {
            // An MD5 instance keeps internal state while hashing, so the shared hasher is only
            // used under the lock.
            lock (syncObj)
            {
                if (stream == null)
                {
                    throw new System.ArgumentNullException("stream");
                }

                var hash = md5Hasher.ComputeHash(stream);
                var hashString = new StringBuilder();
                foreach (byte t in hash)
                {
                    // Two lowercase hex digits per byte turn the 16-byte digest into a
                    // 32-character string.
                    hashString.Append(t.ToString("x2"));
                }

                return hashString.ToString();
            }
        }

        string GetSimpleChecksum(Stream stream)
        {
            return FileExtended.GetSimpleChecksum(stream);
        }
    }
}
