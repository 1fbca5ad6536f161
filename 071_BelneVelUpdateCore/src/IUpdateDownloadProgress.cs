/*
 * Bytes downloaded so far; TotalBytes is nullable, so the total may be unknown.
 */
namespace BelneVel.Update.Core
{
    public interface IUpdateDownloadProgress
    {
        long DownloadedBytes { get; }

        long? TotalBytes { get; }
    }
}
