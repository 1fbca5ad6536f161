/*
 * Immutable snapshot of a download: the bytes received so far and, when known, the total size.
 * Equality and hashing cover both values, and ToString shows them in megabytes.
 */
using System;
using Newtonsoft.Json;

namespace BelneVel.Update.Core
{
    public class UpdateDownloadProgress : IUpdateDownloadProgress, IEquatable<UpdateDownloadProgress>
    {
        [JsonConstructor]
        public UpdateDownloadProgress(long downloadedBytes, long? totalBytes)
        {
            DownloadedBytes = downloadedBytes;
            TotalBytes = totalBytes;
        }

        public bool Equals(UpdateDownloadProgress other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return DownloadedBytes == other.DownloadedBytes &&
                   TotalBytes == other.TotalBytes;
        }

        public long DownloadedBytes { get; }
        public long? TotalBytes { get; }

        public static bool operator ==(UpdateDownloadProgress left, UpdateDownloadProgress right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(UpdateDownloadProgress left, UpdateDownloadProgress right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UpdateDownloadProgress) obj);
        }

        /// <summary>
        /// A null TotalBytes hashes as 0 through Nullable&lt;T&gt;.GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (DownloadedBytes.GetHashCode() * 397) ^ TotalBytes.GetHashCode();
            }
        }

        /// <summary>
        /// Divides by 1024 twice and shows two decimals with the current culture's separator.
        /// 5242880 bytes of 10485760 give "5.00 MB / 10.00 MB"; with no total, only "5.00 MB" is
        /// shown.
        /// </summary>
        public override string ToString()
        {
            if (!TotalBytes.HasValue)
                return (DownloadedBytes / 1024d / 1024d).ToString("0.00 MB");
            return
                $"{(DownloadedBytes / 1024d / 1024d):0.00 MB} / {(TotalBytes.Value / 1024d / 1024d):0.00 MB}";
        }
    }
}
