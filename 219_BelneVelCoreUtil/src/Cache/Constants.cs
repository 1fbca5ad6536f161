/*
 * Default search history size, used when no valid stored size exists.
 */
namespace BelneVel.CoreUtil.Cache
{
    public static class Constants
    {
        public static readonly int SearchedIpAddressDefaultCacheSize = 5;
    }
}
